namespace Model
{
    // F_DeviceCommandIndex codes (T_Base_Device_Command). The AGV codes are read off the AGV frames of
    // SocketsTCPIP/src/CSendDeviceOrder.cs (order 1 goes to the gate of StartX = F_NumParam2,
    // orders 2 and 4 to the gate of EndX = F_NumParam5). For the stacker the code names only order 4
    // (移货, pick and deliver, the double-fork check in ControlSystem/src/CControl.cs); the pick
    // moves (2, 5) reading the first coordinate triple and the delivery moves (3, 6) the second are
    // set around it, and the site's kind-1 rows of T_Base_Device_Command must match them.

    /// <summary>
    /// Stacker (device kind 1) commands.
    /// </summary>
    public enum StaOrder
    {
        HorizontalSlideLeft = 2,
        HorizontalSlideRight = 3,
        VerticalMove = 5,
        HoizontalAndVerticalMoveTogether = 6
    }

    /// <summary>
    /// Commands of device kind 6 (AGV).
    /// </summary>
    public enum OtherOrder
    {
        DetectRightFork = 1,
        DetectLeftFork = 2,
        Down = 4
    }
}
