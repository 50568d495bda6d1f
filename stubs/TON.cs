using _Automat;

// Stand-in for the safety controller's on-delay timer. Times are whole milliseconds of Main.__timer.
public class TON
{
	public bool IN;
	public int PT;
	public bool Q;
	private bool timing;
	private int start;

	public void __coldstart()
	{
		IN = false;
		Q = false;
		timing = false;
	}

	public void __TON()
	{
		if (!IN)
		{
			timing = false;
			Q = false;
			return;
		}
		// The delay counts from the first call that saw IN true.
		if (!timing)
		{
			timing = true;
			start = Main.__timer;
		}
		Q = Main.__timer - start >= PT;
	}
}
