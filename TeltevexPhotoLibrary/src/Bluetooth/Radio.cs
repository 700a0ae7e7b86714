using Teltevex.Client;

namespace Teltevex.Photo.Library.Bluetooth
{
    public delegate void NewPhotoHandler(string Filename, string UserAddress);

    /// <summary>
    /// The kiosk's Bluetooth radio: its visible Name, and OnNewPhoto for each photo a phone sends.
    /// The receiver runs while PrinterSettings.AllowBluetooth is on.
    /// </summary>
    public class Radio
    {
        public static string Name = "Teltevex Photo";
        public static event NewPhotoHandler OnNewPhoto;

        static Radio()
        {
            PrinterSettings.OnBluetoothChange += new SimpleEventHandler(PrinterSettings_OnBluetoothChange);
            if (PrinterSettings.AllowBluetooth)
            {
                Receiver.Start();
            }
        }

        private static void PrinterSettings_OnBluetoothChange(object Sender)
        {
            if (PrinterSettings.AllowBluetooth)
            {
                Receiver.Start();
            }
            else
            {
                Receiver.Stop();
            }
        }

        /// <summary>
        /// Called by the receiver for each file that has arrived.
        /// </summary>
        internal static void NewPhoto(string Filename, string UserAddress)
        {
            NewPhotoHandler Handler = OnNewPhoto;
            if (Handler != null)
            {
                Handler(Filename, UserAddress);
            }
        }
    }
}
