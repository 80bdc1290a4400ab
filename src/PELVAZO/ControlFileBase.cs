using System.Windows.Forms;

namespace PELVAZO
{
    /// <summary>
    /// The view of an open data file in the main window. The control sets the outEvent fields
    /// before it raises EventOut with itself as the sender.
    /// </summary>
    public abstract class ControlFileBase : UserControl
    {
        /// <summary>
        /// 1 message (outEventMessage, outEventIsRunning), 2 the data changed, 3 a result file
        /// (outEventFileName) was written, 4 read the parameters again, 5 a result file is about to
        /// be replaced.
        /// </summary>
        public int outEventType;
        public string outEventMessage;
        public bool outEventIsRunning;
        public string outEventFileName;

        public abstract event OutEventHandler EventOut;

        public abstract void Setdata(FileBase data);
        public abstract FileBase Getdata();
        public abstract void RefreshData();
        public abstract void SetPar(ParBase parBase);
        public abstract void RunningData(string runType);
        public abstract void SaveState();
        public abstract void CloseFile();
    }
}
