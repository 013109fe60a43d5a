namespace Model
{
    // F_DeviceCommandIndex codes (T_Base_Device_Command), read off the code's own numeric uses of
    // these commands: the AGV frames of 003_SocketsTCPIP/src/CSendDeviceOrder.cs (order 1 goes to
    // the gate of StartX, orders 2 and 4 to the gate of EndX), and the stacker's pick-and-deliver
    // order 4 in 009_ControlSystem/src/CControl.cs, whose pick (2, 5) reads the first coordinate
    // triple and whose delivery (3, 6) the second.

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
