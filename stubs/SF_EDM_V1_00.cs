using _Automat;

// Stand-in for the safety controller library's readback monitoring block: it passes S_OutControl
// on as S_EDM_Out and sets Error when the readbacks S_EDM1 and S_EDM2 differ from it for longer
// than MonitoringTime ms of Main.__timer.
public class SF_EDM_V1_00
{
	public bool Activate;
	public bool S_OutControl;
	public bool S_EDM1;
	public bool S_EDM2;
	public int MonitoringTime;
	public bool S_StartReset;
	public bool Reset;
	public bool S_EDM_Out;
	public bool Error;
	// Monitoring runs once S_StartReset or a rising edge of Reset has started it.
	private bool started;
	private bool lastReset;
	private bool mismatchSeen;
	private int mismatchStart;

	public void __SF_EDM_V1_00()
	{
		bool resetEdge = Reset && !lastReset;
		lastReset = Reset;
		if (!Activate)
		{
			S_EDM_Out = false;
			Error = false;
			started = false;
			mismatchSeen = false;
			return;
		}
		if (resetEdge)
		{
			started = true;
			Error = false;
			mismatchSeen = false;
		}
		started |= S_StartReset;
		if (!started)
		{
			S_EDM_Out = false;
			return;
		}
		// The mismatch time counts from the first call that saw the mismatch.
		if (S_EDM1 == S_OutControl && S_EDM2 == S_OutControl)
			mismatchSeen = false;
		else if (!mismatchSeen)
		{
			mismatchSeen = true;
			mismatchStart = Main.__timer;
		}
		if (mismatchSeen && Main.__timer - mismatchStart > MonitoringTime)
			Error = true;
		S_EDM_Out = S_OutControl && !Error;
	}
}
