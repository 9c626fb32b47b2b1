/*
 * Enums for fuzzy string matching: a tolerance level, and options naming distance and similarity
 * measures plus case sensitivity.
 */
namespace FuzzyString
{
	public enum FuzzyStringComparisonTolerance
	{
		Strong		= 0,
		Normal		= 1,
		Weak		= 2,
		Manual		= 3,
	};

	/// <summary>
	/// Values run sequentially from 0 to 12, not as bit flags, so they can't be combined with
	/// bitwise OR.
	/// </summary>
	public enum FuzzyStringComparisonOptions
	{
		UseHammingDistance				= 0,
		UseJaccardDistance				= 1,
		UseJaroDistance					= 2,
		UseJaroWinklerDistance			= 3,
		UseLevenshteinDistance			= 4,
		UseLongestCommonSubsequence		= 5,
		UseLongestCommonSubstring		= 6,
		UseNormalizedLevenshteinDistance= 7,
		UseOverlapCoefficient			= 8,
		UseRatcliffObershelpSimilarity	= 9,
		UseSorensenDiceDistance			= 10,
		UseTanimotoCoefficient			= 11,
		CaseSensitive					= 12,
	}
}
