namespace FendeZo.Utility
{
	/// <summary>
	/// Closed is the default value of this enum.
	/// </summary>
	public enum ProcessState
	{
    	Closed,        // The process is not executed.
    	Running        // Currently running.
	}
}
