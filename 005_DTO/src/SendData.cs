/*
 * Holds a protocol choice and timeout alongside RestApiData and TcpData, which share this object's
 * detector when one is given; replacing either child is not tracked.
 */
using DTO.Enums;

namespace DTO
{
    public class SendData : DtoBase
    {
        private int _timeOutSec;
        private ProtocolType _protocolType;
        public RestApiData RestApiData { get; set; }
        public TcpData TcpData { get; set; }

        public int TimeoutSec
        {
            get => _timeOutSec;
            set
            {
                if (value == _timeOutSec) return;
                SetChanged();
                _timeOutSec = value;
                NotifyPropertyChanged(nameof(TimeoutSec));
            }
        }

        public ProtocolType ProtocolType
        {
            get => _protocolType;
            set
            {
                if (value == _protocolType) return;
                SetChanged();
                _protocolType = value;
                NotifyPropertyChanged(nameof(ProtocolType));
            }
        }

        public SendData()
        {
            // Defaults go straight to the fields, so 60 seconds and Http neither flag a change nor
            // raise PropertyChanged.
            _timeOutSec = 60;
            _protocolType = ProtocolType.Http;
            RestApiData = new RestApiData();
            TcpData = new TcpData();
        }

        public SendData(ChangeDetector dataChangedDetector) : base(dataChangedDetector)
        {
            _timeOutSec = 60;
            _protocolType = ProtocolType.Http;
            // Here the child shares dataChangedDetector, so RestApiData storing its default Verb
            // already flags the detector passed in.
            RestApiData = new RestApiData(dataChangedDetector);
            TcpData = new TcpData(dataChangedDetector);
        }
    }
}
