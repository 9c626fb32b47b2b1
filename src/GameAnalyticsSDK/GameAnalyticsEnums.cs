/*
 * Analytics enums for error severity, resource flow, progression status and gender, each starting
 * at Undefined.
 */
namespace GameAnalyticsSDK
{
public enum GAErrorSeverity {
	Undefined,
	Debug,
	Info,
	Warning,
	Error,
	Critical
};

public enum GAResourceFlowType {
	Undefined,
	Source,
	Sink
};

public enum GAProgressionStatus {
	Undefined,
	Start,
	Complete,
	Fail
};

public enum GAGender {
	Undefined,
	male,
	female
};
}
