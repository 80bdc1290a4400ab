using System;

namespace PELVAZO
{
    /// <summary>
    /// The event of a ControlFileBase; the sender is the control, whose outEvent fields say what
    /// happened.
    /// </summary>
    public delegate void OutEventHandler(object sender, EventArgs e);
}
