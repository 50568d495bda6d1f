using _Automat;

// Stand-in for the safety controller's off-delay timer. Times are whole milliseconds of Main.__timer.
public class TOF
{
	public bool IN;
	public int PT;
	public bool Q;
	private bool timing;
	private int start;

	public void __TOF()
	{
		if (IN)
		{
			Q = true;
			timing = false;
			return;
		}
		// Q is false until IN has first been true, and once the delay has run out.
		if (!Q)
			return;
		// The delay counts from the first call that saw IN false.
		if (!timing)
		{
			timing = true;
			start = Main.__timer;
		}
		Q = Main.__timer - start < PT;
	}
}
