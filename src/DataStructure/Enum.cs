namespace DataStructure
{
    public enum EnumDeviceType
    {
        GT30 = 0,
        GT30X,
        GT60,
        VT300,
        VT310,
        MT80
    }

    /// <summary>
    /// Codes 0x01–0x05 are input activations and 0x31–0x35 the matching releases, 0x30 apart, so
    /// active code + 0x30 gives its release.
    /// </summary>
    public enum EnumAlarm
    {
        /// <summary>
        /// 无警报
        /// </summary>
        NoAlarm = 0x00,
        /// <summary>
        /// SOS按键拍下， Input1有效，报警
        /// </summary>
        SOSButton_Pressed_Input1_Active = 0x01,
        /// <summary>
        /// B按键拍下， Input2有效，报警
        /// </summary>
        ButtonB_Pressed_Input2_Active = 0x02,
        /// <summary>
        /// C按键拍下， Input3有效，报警
        /// </summary>
        ButtonC_Pressed_Input3_Active = 0x03,
        /// <summary>
        /// Input4有效，报警
        /// </summary>
        Input4_Active = 0x04,
        /// <summary>
        /// Input5 有效， 报警
        /// </summary>
        Input5_Active = 0x05,
        /// <summary>
        /// 电池电量低， 报警
        /// </summary>
        LowBattery = 0x10,
        /// <summary>
        /// 超速， 报警
        /// </summary>
        OverSpeed = 0x11,
        /// <summary>
        /// 移动报警
        /// </summary>
        MovementAlarm = 0x12,
        /// <summary>
        /// Geo Fence 报警
        /// </summary>
        GeoFenceAlarm = 0x13,
        /// <summary>
        /// Turn On报警
        /// </summary>
        TurnOnAlarm = 0x14,
        /// <summary>
        /// 进入GPS信号盲区报警
        /// </summary>
        EnterGPSBlindAlarm = 0x15,
        /// <summary>
        /// 推出GPS信号盲区报警
        /// </summary>
        ExitGPSBlindAlarm = 0x16,
        /// <summary>
        /// SOS按键松开， input1 无效， 不报警
        /// </summary>
        SOSButton_Released_Input1_InActive = 0x31,
        /// <summary>
        /// 按键B被松开， Input2无效、不报警
        /// </summary>
        ButtonB_Released_Input2_InActive = 0x32,
        /// <summary>
        /// 按键C松开， input3无效， 不报警
        /// </summary>
        ButtonC_Released_Input3_InActive = 0x33,
        /// <summary>
        /// Input4 无效
        /// </summary>
        Input4_InActive = 0x34,
        /// <summary>
        /// Input5 无效
        /// </summary>
        Input5_InActive = 0x35,
        /// <summary>
        /// 外部供电电源断开， 报警
        /// </summary>
        External_power_cut_alarm = 0x50,
        /// <summary>
        /// 偏离航线
        /// </summary>
        Veer_report = 0x52,
    }
}
