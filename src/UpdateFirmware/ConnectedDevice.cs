/*
 * Plain data holder for a device: name, two version strings, numeric Pid and a mode string.
 */
namespace AlnoRel.UpdateFirmware
{
    public class ConnectedDevice
    {
        public string Name { get; set; }
        public string Version { get; set; }
        public string Version1 { get; set; }
        public int Pid { get; set; }
        public string Mode { get; set; }
    }
}
