/*
 * Evaluates the safety interlocks once per call of __Main for the E-stop, main valve, separation,
 * screwdriver and spindle STO channels. Static fields carry the mapped inputs and outputs, and
 * instance fields hold the function blocks, which keep their state between calls. Each channel
 * ANDs its safe inputs into a release condition and passes it to a ReleaseDelayed block. Where a
 * channel is monitored, the block's safe output then goes through an SF_EDM_V1_00 block checked
 * against its readback input. Results and error flags are written back to the output fields. Later
 * channels reuse the E-stop result computed earlier in the same call.
 */
namespace _Automat
{
	public class Main
	{
		[__FieldAttribute(FieldType.System, 0, 0, 0, false)]
		public static int __timer;
		[__FieldAttribute(FieldType.System, 0, 0, 0, false)]
		public static int __error;
		/// <summary>
		/// Release signals taken from each channel's ReleaseDelayed.bOuRelease.
		/// </summary>
		[__FieldAttribute(FieldType.StandardOutput, 0, 20, 1, false)]
		public static bool gbOuRelEStopOk;
		[__FieldAttribute(FieldType.StandardOutput, 0, 21, 2, false)]
		public static bool gbOuRelMainValve;
		[__FieldAttribute(FieldType.StandardOutput, 0, 21, 1, false)]
		public static bool gbOuRelSafetyScrewdriver;
		[__FieldAttribute(FieldType.StandardOutput, 0, 21, 3, false)]
		public static bool gbOuRelSafetySeperation;
		[__FieldAttribute(FieldType.StandardOutput, 0, 20, 2, false)]
		public static bool gbOuRelSTOAxisSpindle1;
		/// <summary>
		/// Safe inputs. Only these, the SM*SafeModuleOk flags and the gbSPLC* standard inputs
		/// decide the results of __Main.
		/// </summary>
		[__FieldAttribute(FieldType.SafeInput, 0, 16, 7, false)]
		public static bool gbSInAckKeyPanel;
		[__FieldAttribute(FieldType.SafeInput, 0, 61, 5, false)]
		public static bool gbSInDoorSeperationOk;
		[__FieldAttribute(FieldType.SafeInput, 0, 61, 1, false)]
		public static bool gbSInEStopExt;
		[__FieldAttribute(FieldType.SafeInput, 0, 16, 5, false)]
		public static bool gbSInEStopPanel;
		[__FieldAttribute(FieldType.SafeInput, 0, 61, 3, false)]
		public static bool gbSInSafetyScrewDriverExt;
		/// <summary>
		/// Safe outputs. The E-stop, separation and screwdriver outputs come from EDM blocks, while
		/// the main valve and STO outputs come straight from ReleaseDelayed.
		/// </summary>
		[__FieldAttribute(FieldType.SafeOutput, 0, 14, 1, false)]
		public static bool gbSOuEStopOk;
		[__FieldAttribute(FieldType.SafeOutput, 0, 16, 2, false)]
		public static bool gbSOuMainValve;
		[__FieldAttribute(FieldType.SafeOutput, 0, 16, 1, false)]
		public static bool gbSOuSafetyScrewdriver;
		[__FieldAttribute(FieldType.SafeOutput, 0, 16, 3, false)]
		public static bool gbSOuSafetySeperation;
		[__FieldAttribute(FieldType.SafeOutput, 0, 14, 2, false)]
		public static bool gbSOuSTOAxisSpindle1;
		/// <summary>
		/// Status and readback-error flags written back on each call of __Main.
		/// </summary>
		[__FieldAttribute(FieldType.StandardOutput, 0, 0, 1, false)]
		public static bool gbSPLCInEstopOk;
		[__FieldAttribute(FieldType.StandardOutput, 0, 0, 4, false)]
		public static bool gbSPLCInRdbckErrorEStop;
		[__FieldAttribute(FieldType.StandardOutput, 0, 0, 5, false)]
		public static bool gbSPLCInRdbckErrorScrDrv1;
		[__FieldAttribute(FieldType.StandardOutput, 0, 0, 6, false)]
		public static bool gbSPLCInRdbckErrorSep1;
		[__FieldAttribute(FieldType.StandardOutput, 0, 0, 3, false)]
		public static bool gbSPLCInSafetyScrewdr1Ok;
		[__FieldAttribute(FieldType.StandardOutput, 0, 0, 2, false)]
		public static bool gbSPLCInSafetySperation1Ok;
		/// <summary>
		/// Standard inputs: machine-on gating, jog mode, the three readbacks and a shared reset for
		/// readback errors.
		/// </summary>
		[__FieldAttribute(FieldType.StandardInput, 0, 0, 2, false)]
		public static bool gbSPLCJogMode;
		[__FieldAttribute(FieldType.StandardInput, 0, 0, 1, false)]
		public static bool gbSPLCMachineOn;
		[__FieldAttribute(FieldType.StandardInput, 0, 0, 4, false)]
		public static bool gbSPLCReadbackEStop;
		[__FieldAttribute(FieldType.StandardInput, 0, 0, 5, false)]
		public static bool gbSPLCReadbackSafetyScrDrv1;
		[__FieldAttribute(FieldType.StandardInput, 0, 0, 6, false)]
		public static bool gbSPLCReadbackSafetySep1;
		[__FieldAttribute(FieldType.StandardInput, 0, 0, 7, false)]
		public static bool gbSPLCResetReadbackError;
		[__FieldAttribute(FieldType.SafeInput, 0, 24, 1, false)]
		public static bool SM2SafeModuleOk;
		[__FieldAttribute(FieldType.SafeInput, 0, 24, 2, false)]
		public static bool SM3SafeModuleOk;
		[__FieldAttribute(FieldType.Variable, 0, 0, 0, false)]
		public bool bS_SAFETY_ESTOP_OK;
		public ReleaseDelayed ReleaseDelayed_ESTOP;
		public ReleaseDelayed ReleaseDelayed_MainValve;
		public ReleaseDelayed ReleaseDelayed_SafetyScrDrv;
		public ReleaseDelayed ReleaseDelayed_SafetySep;
		public ReleaseDelayed ReleaseDelayed_STO;
		public SF_EDM_V1_00 SF_EDM_ESTOP;
		public SF_EDM_V1_00 SF_EDM_Screwdriver;
		public SF_EDM_V1_00 SF_EDM_Seperation;
		public TOF TOF_S_STO_AxisSpindle;
		[__FieldAttribute(FieldType.Constant, 0, 0, 0, false)]
		public static bool __CONST_BOOL_0;
		[__FieldAttribute(FieldType.Constant, 1, 0, 0, false)]
		public static bool __CONST_BOOL_1;
		[__FieldAttribute(FieldType.Constant, 0, 0, 0, false)]
		public static bool __CONST_SAFEBOOL_0;
		[__FieldAttribute(FieldType.Constant, 1, 0, 0, false)]
		public static bool __CONST_SAFEBOOL_1;
		[__FieldAttribute(FieldType.Constant, 400, 0, 0, false)]
		public static int __CONST_SAFETIME_400;
		[__FieldAttribute(FieldType.Constant, 250, 0, 0, false)]
		public static int __CONST_TIME_250;
		[__FieldAttribute(FieldType.Constant, 400, 0, 0, false)]
		public static int __CONST_TIME_400;

		/// <summary>
		/// Runs one cycle. The order matters: each block is given its inputs and then called, and
		/// only after that are its outputs read, so every output reflects this call and not the
		/// last one.
		/// </summary>
		public void __Main()
		{
			#region Safety_SinglePoleVoltage
			
			#region EStop
			
			/* Release of E-Stop */
			ReleaseDelayed_ESTOP.bSInHwOk = SM2SafeModuleOk;
			// Both E-stop inputs must be true. For example, the panel input true and the external
			// input false give false.
			ReleaseDelayed_ESTOP.bSInSafeCtrl = gbSInEStopExt & gbSInEStopPanel;
			// Held at constant true, so unlike the other channels the E-stop release does not
			// depend on gbSPLCMachineOn.
			ReleaseDelayed_ESTOP.bInMachineOn = __CONST_BOOL_1;
			ReleaseDelayed_ESTOP.__ReleaseDelayed();
			
			gbOuRelEStopOk = ReleaseDelayed_ESTOP.bOuRelease;
			
			/* Monitoring for E-Stop */
			SF_EDM_ESTOP.Activate = __CONST_BOOL_1;
			SF_EDM_ESTOP.S_OutControl = ReleaseDelayed_ESTOP.bSOuSafeOut;
			SF_EDM_ESTOP.S_EDM1 = gbSPLCReadbackEStop;
			// Both EDM channels get the same single readback signal.
			SF_EDM_ESTOP.S_EDM2 = gbSPLCReadbackEStop;
			SF_EDM_ESTOP.MonitoringTime = __CONST_TIME_250;
			SF_EDM_ESTOP.S_StartReset = __CONST_SAFEBOOL_1;
			// The single reset input is shared by all three EDM blocks, so one pulse resets every
			// readback error.
			SF_EDM_ESTOP.Reset = gbSPLCResetReadbackError;
			SF_EDM_ESTOP.__SF_EDM_V1_00();
			
			gbSOuEStopOk = SF_EDM_ESTOP.S_EDM_Out;
			gbSPLCInRdbckErrorEStop = SF_EDM_ESTOP.Error;
			
			/* ESTOP_OK */	
			bool bESTopOut;
			// Uses the same expression as the ReleaseDelayed_ESTOP control input, but taken
			// directly from the inputs rather than from any block output.
			bESTopOut = (gbSInEStopExt & gbSInEStopPanel);
			
			gbSPLCInEstopOk = bESTopOut;
			
			bS_SAFETY_ESTOP_OK = bESTopOut;
			
			#endregion
			
			#region MainValve
			
			/* Release of Main-Valve safety module */
			ReleaseDelayed_MainValve.bSInHwOk = SM3SafeModuleOk;
			// The main valve requires the E-stop condition, SM3SafeModuleOk and machine-on. It has
			// no EDM stage.
			ReleaseDelayed_MainValve.bSInSafeCtrl = bESTopOut;
			ReleaseDelayed_MainValve.bInMachineOn = gbSPLCMachineOn;
			ReleaseDelayed_MainValve.__ReleaseDelayed();
			
			gbOuRelMainValve = ReleaseDelayed_MainValve.bOuRelease;
			gbSOuMainValve = ReleaseDelayed_MainValve.bSOuSafeOut;
			
			
			#endregion
			
			#region SafetySeperationRelease
			
			/* SafetySeperationRelease */
			bool bSafetySeperation_Ok;
			
			// Separation release needs the E-stop condition and the door input together.
			bSafetySeperation_Ok = bS_SAFETY_ESTOP_OK & gbSInDoorSeperationOk;
			gbSPLCInSafetySperation1Ok = bSafetySeperation_Ok;
			
			ReleaseDelayed_SafetySep.bSInHwOk = SM3SafeModuleOk;
			ReleaseDelayed_SafetySep.bSInSafeCtrl = bSafetySeperation_Ok;
			ReleaseDelayed_SafetySep.bInMachineOn = gbSPLCMachineOn;
			ReleaseDelayed_SafetySep.__ReleaseDelayed();
			
			gbOuRelSafetySeperation = ReleaseDelayed_SafetySep.bOuRelease;
			
			/* Monitoring for Safety-Seperation */
			SF_EDM_Seperation.Activate = __CONST_BOOL_1;
			SF_EDM_Seperation.S_OutControl = ReleaseDelayed_SafetySep.bSOuSafeOut;
			SF_EDM_Seperation.S_EDM1 = gbSPLCReadbackSafetySep1;
			SF_EDM_Seperation.S_EDM2 = gbSPLCReadbackSafetySep1;
			SF_EDM_Seperation.MonitoringTime = __CONST_TIME_400;
			SF_EDM_Seperation.S_StartReset = __CONST_SAFEBOOL_1;
			SF_EDM_Seperation.Reset = gbSPLCResetReadbackError;
			SF_EDM_Seperation.__SF_EDM_V1_00();
			
			gbSOuSafetySeperation = SF_EDM_Seperation.S_EDM_Out;
			gbSPLCInRdbckErrorSep1 = SF_EDM_Seperation.Error;
			#endregion
			
			#region SafetyScrewdriverRelease
			
			/* SafetyScrewdriverRelease */
			bool bSafetyScrewdriver_Ok;
			
			// In C#, & binds tighter than |, so this reads as ((jog & ack key) | external) &
			// E-stop. For example, jog=1, ack=0, ext=1, estop=1 gives 1, and jog=1, ack=1, ext=0,
			// estop=0 gives 0.
			bSafetyScrewdriver_Ok = (gbSPLCJogMode & gbSInAckKeyPanel | gbSInSafetyScrewDriverExt) & bS_SAFETY_ESTOP_OK;
			gbSPLCInSafetyScrewdr1Ok = bSafetyScrewdriver_Ok;
			
			// The IEC off-delay timer holds Q true while IN is true and for PT after IN falls.
			// That delays removal of the STO release by 400 after the screwdriver condition drops.
			TOF_S_STO_AxisSpindle.IN = bSafetyScrewdriver_Ok;
			TOF_S_STO_AxisSpindle.PT = __CONST_SAFETIME_400;
			// The timer must run before ReleaseDelayed_STO reads Q. Otherwise STO would see Q from
			// the previous call.
			TOF_S_STO_AxisSpindle.__TOF();
		
			// STO is gated by SM2SafeModuleOk, the same module flag the E-stop uses, while the
			// screwdriver release next uses SM3SafeModuleOk.
			ReleaseDelayed_STO.bSInHwOk = SM2SafeModuleOk;
			ReleaseDelayed_STO.bSInSafeCtrl = TOF_S_STO_AxisSpindle.Q;
			ReleaseDelayed_STO.bInMachineOn = gbSPLCMachineOn;
			ReleaseDelayed_STO.__ReleaseDelayed();
			
			gbOuRelSTOAxisSpindle1 = ReleaseDelayed_STO.bOuRelease;
			gbSOuSTOAxisSpindle1 = ReleaseDelayed_STO.bSOuSafeOut;
			
			ReleaseDelayed_SafetyScrDrv.bSInHwOk = SM3SafeModuleOk;
			// The screwdriver release takes the undelayed condition, so it is removed without the
			// TOF hold that the STO channel gets.
			ReleaseDelayed_SafetyScrDrv.bSInSafeCtrl = bSafetyScrewdriver_Ok;
			ReleaseDelayed_SafetyScrDrv.bInMachineOn = gbSPLCMachineOn;
			ReleaseDelayed_SafetyScrDrv.__ReleaseDelayed();
			
			gbOuRelSafetyScrewdriver = ReleaseDelayed_SafetyScrDrv.bOuRelease;
			/* Monitoring for Safety Screwdriver */
			SF_EDM_Screwdriver.Activate = __CONST_BOOL_1;
			SF_EDM_Screwdriver.S_OutControl = ReleaseDelayed_SafetyScrDrv.bSOuSafeOut;
			SF_EDM_Screwdriver.S_EDM1 = gbSPLCReadbackSafetyScrDrv1;
			SF_EDM_Screwdriver.S_EDM2 = gbSPLCReadbackSafetyScrDrv1;
			// Separation and screwdriver get a monitoring time of 400, while the E-stop gets 250.
			SF_EDM_Screwdriver.MonitoringTime = __CONST_TIME_400;
			SF_EDM_Screwdriver.S_StartReset = __CONST_SAFEBOOL_1;
			SF_EDM_Screwdriver.Reset = gbSPLCResetReadbackError;
			SF_EDM_Screwdriver.__SF_EDM_V1_00();
			
			// The screwdriver safe output only becomes true after EDM monitoring, and any mismatch
			// with the readback is reported through the error flag below.
			gbSOuSafetyScrewdriver = SF_EDM_Screwdriver.S_EDM_Out;
			gbSPLCInRdbckErrorScrDrv1 = SF_EDM_Screwdriver.Error;
			#endregion
			
			#endregion
		}
	}
}
