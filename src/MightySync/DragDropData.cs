/*
 * Holds the list of dragged file paths and the sender object for a drag-and-drop operation, and
 * exposes a clipboard data format named after this class's full type name.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace MightySync
{
    public class DragDropData
    {
        private enum Source
        {
            Desktop,
            Device
        }

        public List<string> FileList;
        private static DataFormats.Format format;

        private object _Sender;
        public object Sender { get { return _Sender; } }

        public DragDropData(object sender)
        {
            // The format is static but set again by each constructor call, so Format returns null
            // until the first instance is created; DataFormats.GetFormat returns the same format
            // for the same name on every call.
            format = DataFormats.GetFormat(typeof(DragDropData).FullName);
            _Sender = sender;
            
        }

        public static DataFormats.Format Format { get { return format; } }

    }
}
