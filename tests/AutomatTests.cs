/*
 * Tests that drive Main and its ReleaseDelayed block through cycles at chosen values of
 * Main.__timer and check the outputs each is expected to give. Each test sets inputs on Main's
 * static fields, runs a cycle at a chosen millisecond and asserts the outputs. Times are picked
 * one millisecond on each side of a delay or monitoring limit. The stub timers and readback
 * monitors count from the first cycle that saw their condition, so the cycle at which an input
 * changes sets where each count starts.
 */
using _Automat;
using Xunit;

// Each test loads a fresh Main, which also sets every input and output of Main false.
public class AutomatTests
{
	private readonly Main program = (Main)SafetyController.Load(typeof(Main));

	/// <summary>
	/// Sets the clock before the cycle, since the stub timers and monitors read Main.__timer while
	/// Main runs.
	/// </summary>
	private void Cycle(int time)
	{
		Main.__timer = time;
		program.__Main();
	}

	[Fact]
	public void ReleaseDelayedReleases50MsAfterItsSafeOutput()
	{
		// Loaded through SafetyController.Load so the fields get the controller's starting values
		// and __coldstart runs, as on the device.
		var block = (ReleaseDelayed)SafetyController.Load(typeof(ReleaseDelayed));
		void Run(int time)
		{
			Main.__timer = time;
			block.__ReleaseDelayed();
		}
		block.bSInHwOk = block.bSInSafeCtrl = block.bInMachineOn = true;
		Run(0);
		Assert.True(block.bSOuSafeOut);
		Assert.False(block.bOuRelease);
		// The safe output came on at 0, so 49 is just short of the 50 ms release delay and 50
		// reaches it.
		Run(49);
		Assert.False(block.bOuRelease);
		Run(50);
		Assert.True(block.bOuRelease);
		block.bInMachineOn = false;
		Run(60);
		Assert.False(block.bSOuSafeOut);
		Assert.False(block.bOuRelease);

		// A cold start clears the block and its timer, so the delay counts afresh.
		block.bInMachineOn = true;
		Run(70);
		block.__coldstart();
		Assert.False(block.bSInHwOk || block.bSInSafeCtrl || block.bInMachineOn || block.bSOuSafeOut || block.bOuRelease);
		block.bSInHwOk = block.bSInSafeCtrl = block.bInMachineOn = true;
		// 130 lies 60 ms after the cycle at 70, past the 50 ms delay, so a release still false
		// shows the delay restarted at 130.
		Run(130);
		Assert.True(block.bSOuSafeOut);
		Assert.False(block.bOuRelease);
	}

	[Fact]
	public void MainValveFollowsEStopsModuleAndMachineOn()
	{
		Main.gbSInEStopPanel = Main.gbSInEStopExt = Main.SM3SafeModuleOk = Main.gbSPLCMachineOn = true;
		Cycle(0);
		Assert.True(Main.gbSOuMainValve);
		Assert.False(Main.gbOuRelMainValve);
		Cycle(50);
		Assert.True(Main.gbOuRelMainValve);
		Main.gbSPLCMachineOn = false;
		Cycle(60);
		Assert.False(Main.gbSOuMainValve);
		Assert.False(Main.gbOuRelMainValve);
	}

	[Fact]
	public void SpindleStoIsHeld400MsAfterTheScrewdriverReleaseDrops()
	{
		Main.gbSInEStopPanel = Main.gbSInEStopExt = Main.SM2SafeModuleOk = Main.gbSPLCMachineOn = true;
		Main.gbSInSafetyScrewDriverExt = true;
		Cycle(0);
		Assert.True(Main.gbSOuSTOAxisSpindle1);
		Main.gbSInSafetyScrewDriverExt = false;
		Cycle(100);
		Assert.False(Main.gbSPLCInSafetyScrewdr1Ok);
		Assert.True(Main.gbSOuSTOAxisSpindle1);

		// The release coming back before the hold ends makes the next drop count afresh.
		Main.gbSInSafetyScrewDriverExt = true;
		Cycle(200);
		Main.gbSInSafetyScrewDriverExt = false;
		Cycle(300);
		// The hold counts from the drop at 300: 699 is 399 ms on and still held, while 700 reaches
		// 400 and drops the STO output.
		Cycle(699);
		Assert.True(Main.gbSOuSTOAxisSpindle1);
		Cycle(700);
		Assert.False(Main.gbSOuSTOAxisSpindle1);
	}

	[Fact]
	public void EStopReadbackErrorIsSetAfter250MsAndClearedByReset()
	{
		Main.SM2SafeModuleOk = Main.gbSInEStopPanel = Main.gbSInEStopExt = Main.gbSPLCReadbackEStop = true;
		Cycle(0);
		Assert.True(Main.gbSOuEStopOk);
		Assert.False(Main.gbOuRelEStopOk);
		Assert.True(Main.gbSPLCInEstopOk);
		Cycle(50);
		Assert.True(Main.gbOuRelEStopOk);
		// The external E-stop opening drops the E-stop outputs, though the panel E-stop stays closed.
		Main.gbSInEStopExt = Main.gbSPLCReadbackEStop = false;
		Cycle(60);
		Assert.False(Main.gbSOuEStopOk || Main.gbOuRelEStopOk || Main.gbSPLCInEstopOk);
		Main.gbSInEStopExt = Main.gbSPLCReadbackEStop = true;
		Cycle(1000);
		Assert.False(Main.gbSPLCInRdbckErrorEStop);

		Main.gbSPLCReadbackEStop = false;
		Cycle(1100);
		// The mismatch first seen at 1100 must last more than 250 ms: 1350 is exactly 250 and
		// keeps the output, while 1351 sets the error.
		Cycle(1350);
		Assert.False(Main.gbSPLCInRdbckErrorEStop);
		Assert.True(Main.gbSOuEStopOk);
		Cycle(1351);
		Assert.True(Main.gbSPLCInRdbckErrorEStop);
		Assert.False(Main.gbSOuEStopOk);
		Main.gbSPLCReadbackEStop = true;
		Cycle(1400);
		Assert.True(Main.gbSPLCInRdbckErrorEStop);
		Main.gbSPLCResetReadbackError = true;
		// A matching readback alone left the error set at 1400; the rising edge of the reset
		// clears it here.
		Cycle(1410);
		Assert.False(Main.gbSPLCInRdbckErrorEStop);
		Assert.True(Main.gbSOuEStopOk);

		// Only the rising edge resets: a reset held true does not hide the next error.
		Main.gbSPLCReadbackEStop = false;
		Cycle(1500);
		Cycle(1751);
		Assert.True(Main.gbSPLCInRdbckErrorEStop);
	}

	[Fact]
	public void SafetySeparationFollowsTheDoorAndChecksItsReadback()
	{
		Main.gbSInEStopPanel = Main.gbSInEStopExt = Main.gbSInDoorSeperationOk = true;
		Cycle(0);
		Assert.True(Main.gbSPLCInSafetySperation1Ok);
		Assert.False(Main.gbSOuSafetySeperation);
		Main.SM3SafeModuleOk = Main.gbSPLCMachineOn = Main.gbSPLCReadbackSafetySep1 = true;
		Cycle(10);
		Assert.True(Main.gbSOuSafetySeperation);
		Assert.False(Main.gbOuRelSafetySeperation);
		Cycle(60);
		Assert.True(Main.gbOuRelSafetySeperation);
		Main.gbSInDoorSeperationOk = Main.gbSPLCReadbackSafetySep1 = false;
		Cycle(70);
		Assert.False(Main.gbSPLCInSafetySperation1Ok || Main.gbSOuSafetySeperation || Main.gbOuRelSafetySeperation);

		// The door closes again, but the readback stays missing.
		Main.gbSInDoorSeperationOk = true;
		Cycle(100);
		Assert.True(Main.gbSOuSafetySeperation);
		// The mismatch counts from 100, the first cycle with the output on and no readback, so 500
		// is 400 ms on without an error and 501 sets it.
		Cycle(500);
		Assert.False(Main.gbSPLCInRdbckErrorSep1);
		Cycle(501);
		Assert.True(Main.gbSPLCInRdbckErrorSep1);
		Assert.False(Main.gbSOuSafetySeperation);
	}

	[Fact]
	public void SafetyScrewdriverNeedsJogWithAckOrExtAndBothEStops()
	{
		Main.gbSInEStopPanel = Main.SM3SafeModuleOk = Main.gbSPLCMachineOn = true;
		var cases = new (bool jog, bool ack, bool ext, bool eStopExt, bool ok)[]
		{
			(true, true, false, true, true),
			(true, false, false, true, false),
			(false, false, true, true, true),
			(false, false, true, false, false),
		};
		int time = 0;
		// Each case runs at its own millisecond, from 0 to 3, so no delay runs out between cases;
		// the panel E-stop set above stays closed throughout.
		foreach (var (jog, ack, ext, eStopExt, ok) in cases)
		{
			(Main.gbSPLCJogMode, Main.gbSInAckKeyPanel, Main.gbSInSafetyScrewDriverExt, Main.gbSInEStopExt) = (jog, ack, ext, eStopExt);
			Cycle(time++);
			Assert.Equal(ok, Main.gbSPLCInSafetyScrewdr1Ok);
			Assert.Equal(ok, Main.gbSOuSafetyScrewdriver);
		}

		Main.gbSInEStopExt = Main.gbSPLCReadbackSafetyScrDrv1 = true;
		Cycle(100);
		Cycle(150);
		Assert.True(Main.gbOuRelSafetyScrewdriver);
		Main.gbSPLCReadbackSafetyScrDrv1 = false;
		Cycle(200);
		// 601 is 401 ms after the readback dropped at 200, and by then the error is expected to
		// have cut the screwdriver output.
		Cycle(601);
		Assert.True(Main.gbSPLCInRdbckErrorScrDrv1);
		Assert.False(Main.gbSOuSafetyScrewdriver);
	}
}
