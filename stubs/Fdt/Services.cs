// Stand-in for the FDT 2 framework (Fdt.*): only the types and members this project uses.
using System;
using Fdt.Dtm.CommonComponent.Contract;

namespace Fdt.Dtm.DataAccess
{
    /// <summary>
    /// Declares, as bare signatures, the FDT 2 delegates, interfaces and types the project compiles
    /// against; several of its classes are empty, and ModificationInDtm has only NotModified.
    /// </summary>
    public delegate void DataInfoChangedEventHandler(Guid dtmSystemTag, FdtList<IdReference> changedData);

    public delegate void ModifiedInDtmChangedEventHandler(Guid dtmSystemTag, ModificationInDtm modifiedInDtm);

    public enum ModificationInDtm
    {
        NotModified
    }

    public interface IInstanceData
    {
        IAsyncResult BeginGetDataInfo(ProgressCallback progress, AsyncCallback callback, object asyncState);
        void CancelGetDataInfo(IAsyncResult asyncResult);
        DataInfo EndGetDataInfo(IAsyncResult asyncResult);
        event DataInfoChangedEventHandler DataInfoChanged;
        IAsyncResult BeginRead(FdtList<ReadRequest> readRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState);
        void CancelRead(IAsyncResult asyncResult);
        FdtList<ResponseInfo> EndRead(IAsyncResult asyncResult);
        IAsyncResult BeginWrite(FdtList<WriteRequest> writeRequests, ProgressCallback<FdtList<ResponseInfo>> progress, AsyncCallback callback, object asyncState);
        void CancelWrite(IAsyncResult asyncResult);
        FdtList<ResponseInfo> EndWrite(IAsyncResult asyncResult);
        ModificationInDtm ModifiedInDtm { get; }
        event ModifiedInDtmChangedEventHandler ModifiedInDtmChanged;
        event DataInfoChangedEventHandler DataValueChanged;
    }

    public interface IDeviceData
    {
    }

    public class DataInfo
    {
    }

    public class ReadRequest
    {
    }

    public class WriteRequest
    {
    }

    public class ResponseInfo
    {
    }
}

namespace Fdt.Dtm.Reporting
{
    public class ReportInfo
    {
        public FdtList<ReportItem> AvailableReports { get; set; }
    }

    public abstract class ReportItem
    {
    }

    public class ExecutableReport : ReportItem
    {
        public ExecutableReport(string name, bool isDefault, int id)
        {
            Name = name;
            IsDefault = isDefault;
            Id = id;
        }

        public string Name { get; }
        public bool IsDefault { get; }
        public int Id { get; }
    }
}

namespace Fdt.Dtm.Functions
{
    public class FunctionInfo
    {
        public FdtList<FunctionItem> FunctionItems { get; set; }
        public int DefaultFunctionId { get; set; }
    }

    public abstract class FunctionItem
    {
    }

    public class UiFunction : FunctionItem
    {
        public UiFunction(int id, string label, bool isDefault, bool isSeparator)
        {
            Id = id;
            Label = label;
            IsDefault = isDefault;
            IsSeparator = isSeparator;
        }

        public int Id { get; }
        public string Label { get; }
        public bool IsDefault { get; }
        public bool IsSeparator { get; }
        public bool Enabled { get; set; } = true;
    }
}

namespace Fdt.Dtm.AccessControl
{
    public interface IDeviceModelRoleAccess
    {
    }
}

namespace Fdt.Dtm.IO
{
    public interface IProcessData
    {
    }
}

namespace Fdt.Dtm.ProcessImage
{
    public interface IProcessImage
    {
    }
}

namespace Fdt.Frame
{
    public interface IDtmProxy : IDisposable
    {
        IDtmMessaging DtmMessaging { get; }
    }

    public class TypeInfo
    {
    }

    public class DeviceAddressInfo
    {
    }

    public enum SetDeviceAddressMethod
    {
    }
}
