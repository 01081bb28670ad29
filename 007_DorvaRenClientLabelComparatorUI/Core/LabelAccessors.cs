using System.IO;

namespace DorvaRen.Client.LabelComparator.Core.LabelAccessors
{
    /// <summary>Where a label to compare comes from.</summary>
    public abstract class LabelAccessorBase
    {
        protected LabelAccessorBase(string path)
        {
            Path = path;
        }

        /// <summary>Full path of the label.</summary>
        public string Path { get; private set; }

        /// <summary>File name of the label.</summary>
        public string LabelName
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        /// <summary>Opens the label read-only in the host.</summary>
        internal abstract Tkx.Lppa.Document Open(Tkx.Lppa.Application application);
    }

    /// <summary>A label file on disk; the host is not touched until the label is read.</summary>
    public class FileLabelAccessor : LabelAccessorBase
    {
        public FileLabelAccessor(string path) : base(path)
        {
        }

        internal override Tkx.Lppa.Document Open(Tkx.Lppa.Application application)
        {
            return application.Documents.Open(Path, true);
        }
    }

    /// <summary>A label the host already opened (from the label archive).</summary>
    public class LALabelAccessor : LabelAccessorBase
    {
        private readonly Tkx.Lppa.Document _document;

        public LALabelAccessor(string fullName, Tkx.Lppa.Document document) : base(fullName)
        {
            _document = document;
        }

        internal override Tkx.Lppa.Document Open(Tkx.Lppa.Application application)
        {
            return _document;
        }
    }
}
