/*
 * A module state that also carries clock-time data: the candidate clock cards, the current card,
 * and an hour and a minute value, all exposed through plain get and set properties.
 */
using Lorvatia.Configuration;
using System.Collections.Generic;

namespace Lorvatia
{
	public class ModuleStateInputTime : ModuleState
	{
	protected ClockTimeCardConfiguration currentClockTimeCardConfiguration;
	protected List<ClockTimeCardConfiguration> possibleClockTimeCards = new List<ClockTimeCardConfiguration>();
	/// <summary>
	/// Both values stay at -99 until a caller assigns them.
	/// </summary>
	protected int clockHour = -99;
	protected int clockMinutes = -99;
	

	public List<ClockTimeCardConfiguration> PossibleClockTimeCards { get {return possibleClockTimeCards;} set {possibleClockTimeCards = value;} }
	public ClockTimeCardConfiguration CurrentClockTimeCardConfiguration { get {return currentClockTimeCardConfiguration;} set {currentClockTimeCardConfiguration = value;} }

	public int ClockHour { get {return clockHour;} set {clockHour = value;} }
	public int ClockMinutes { get {return clockMinutes;} set {clockMinutes = value;} }

	}
}
