// Stand-in for the FDT 2 framework (Fdt.*): only the types and members this project uses.
using System;
using System.Collections.Generic;

namespace Fdt
{
    public class FdtList<T> : List<T>
    {
    }

    public delegate void ProgressCallback(int percent);

    public delegate void ProgressCallback<T>(T partialResult);

    public class IdReference
    {
        public IdReference(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }

    public class FdtOperationFailedException : Exception
    {
        public FdtOperationFailedException()
        {
        }

        public FdtOperationFailedException(string message)
            : base(message)
        {
        }
    }

    public class FdtInvalidStateException : Exception
    {
        public FdtInvalidStateException()
        {
        }

        public FdtInvalidStateException(string message)
            : base(message)
        {
        }
    }

    public class FdtConnectRefusedException : Exception
    {
    }

    public class FdtOperationCancelledException : Exception
    {
        public FdtOperationCancelledException(string message)
            : base(message)
        {
        }
    }

    public class FdtConfigurationErrorException : Exception
    {
    }
}

// Placeholders: the project imports these namespaces but uses nothing from them. An empty
// namespace is not emitted to metadata, so each holds one unused type.
namespace Fdt.Interfaces
{
    internal static class InterfacesNamespaceAnchor
    {
    }
}

namespace Fdt.Exceptions
{
    internal static class ExceptionsNamespaceAnchor
    {
    }
}

namespace Fdt.Dtm.Enums
{
    internal static class EnumsNamespaceAnchor
    {
    }
}
