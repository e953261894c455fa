/*
 * Minimal IReporting implementation that advertises one executable report and runs report
 * generation as a DTM operation producing an empty string. BeginGenerateReport starts the
 * operation on the component's operation controller and returns it as the IAsyncResult.
 * CancelGenerateReport and EndGenerateReport then take that same object.
 */
using System;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Fdt.Dtm.Reporting;

namespace Shared.Infrastructure
{
    public class ReportingDummy : IReporting
    {
        private readonly IDtmComponent _dtmComponent;
        private readonly ReportInfo _reportInfo;
        /// <summary>
        /// Built once in the constructor; callers get the same instance each time.
        /// </summary>
        public ReportInfo Reports => _reportInfo;

        public ReportingDummy(IDtmComponent dtmComponent)
        {
            _dtmComponent = dtmComponent;
            _reportInfo = new ReportInfo();

            _reportInfo.AvailableReports = new FdtList<ReportItem>
            {
                new ExecutableReport("Report dummy", false, 1)
            };

        }

        public IAsyncResult BeginGenerateReport(int reportId, Uri directoryPath, ProgressCallback progress, AsyncCallback callback, object asyncState)
        {
            // The report id and path are ignored. The operation body returns an empty string, which
            // EndGenerateReport hands back.
            var operation = new DtmOperation<string>("BeginGenerateReport", context => string.Empty, callback, asyncState);

            _dtmComponent.DtmOperation.Start(operation, DtmOperationExecutionType.SingleParallelExecution);

            return operation;
        }

        public void CancelGenerateReport(IAsyncResult asyncResult)
        {
            DtmOperation.Cancel(asyncResult);
        }

        public string EndGenerateReport(IAsyncResult asyncResult)
        {
            // Returns the string produced by the operation body; asyncResult must be the object
            // returned by BeginGenerateReport.
            return DtmOperation<string>.End(asyncResult);
        }
    }
}
