/// <summary>
/// Status codes for a world load, and the possible sources of a chat message.
/// </summary>
[System.Serializable]
public enum WorldLoadCode{
	Idle,
	Working,
	Success,
	WWWError,
	SyntaxError,
	formatUnsupported
}

[System.Serializable]
public enum chatOrigins{
	Local,
	Remote,
	Server
}
