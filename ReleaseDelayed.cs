/// <summary>
/// Combines the safety-control, hardware-OK and machine-on inputs into a safe output, then drives
/// an on-delay timer with it so the release output follows only after the preset time. Call
/// __coldstart before the first cycle to reset the fields and the timer. Then call __ReleaseDelayed
/// once per cycle.
/// </summary>
public class ReleaseDelayed
{
    [__FieldAttribute(FieldType.Input, 0, 0, 0, false)]
    public bool bSInHwOk;
    [__FieldAttribute(FieldType.Input, 0, 0, 0, false)]
    public bool bSInSafeCtrl;
    [__FieldAttribute(FieldType.Input, 0, 0, 0, false)]
    public bool bInMachineOn;
    [__FieldAttribute(FieldType.Output, 0, 0, 0, false)]
    public bool bOuRelease;
    [__FieldAttribute(FieldType.Output, 0, 0, 0, false)]
    public bool bSOuSafeOut;
    public TON TONDelay;
    [__FieldAttribute(FieldType.Constant, 0, 0, 0, false)]
    public static bool __CONST_SAFEBOOL_0;
    [__FieldAttribute(FieldType.Constant, 0, 0, 0, false)]
    public static bool __CONST_BOOL_0;
    [__FieldAttribute(FieldType.Constant, 50, 0, 0, false)]
    public static int __CONST_TIME_50;

    public void __coldstart()
    {
        bInMachineOn = __CONST_BOOL_0;
        bOuRelease = __CONST_BOOL_0;
        bSInHwOk = __CONST_SAFEBOOL_0;
        bSInSafeCtrl = __CONST_SAFEBOOL_0;
        bSOuSafeOut = __CONST_SAFEBOOL_0;
        TONDelay.__coldstart();
    }

    public void __ReleaseDelayed()
    {
        // Any false input drops the safe output in the same cycle.
        bSOuSafeOut = bSInSafeCtrl & bSInHwOk & bInMachineOn;
        TONDelay.IN = bSOuSafeOut;
        TONDelay.PT = __CONST_TIME_50;
        // The timer runs only after IN and PT are set, and Q is read afterwards, so release uses
        // this cycle's values.
        TONDelay.__TON();
        bOuRelease = TONDelay.Q;
    }
}
