/*
 * Holds a TCP address and port; each setter ignores equal values and otherwise flags the detector,
 * stores the value and raises PropertyChanged, in that order.
 */
namespace DTO
{
    public class TcpData: DtoBase
    {
        private string _ipAddress;
        private int _port;

        public string IpAddress
        {
            get => _ipAddress;
            set
            {
                if (value == _ipAddress) return;
                SetChanged();
                _ipAddress = value;
                NotifyPropertyChanged(nameof(IpAddress));
            }
        }

        public int Port
        {
            get => _port;
            set
            {
                // Port starts at 0 and no range is checked, so any int is stored.
                if (value == _port) return;
                SetChanged();
                _port = value;
                NotifyPropertyChanged(nameof(Port));
            }
        }

        public TcpData() { }
        public TcpData(ChangeDetector dataChangedDetector) : base(dataChangedDetector){}
    }
}
