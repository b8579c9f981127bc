/*
 * Records the runtime name the host reports when the exception is built, keeps it across
 * serialization under the "RuntimeName" key, and appends the inner exception's message to its own.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

internal class RuntimeNameException : Exception
{
    private string runtimeName;

    public string GetRuntimeName()
    {
        return runtimeName;
    }

    protected void SetRuntimeName(string name)
    {
        runtimeName = name;
    }

    public RuntimeNameException(ProcessHost host) : this(host, null, null)
    {
    }

    public RuntimeNameException(ProcessHost host, string message) : this(host, message, null)
    {
    }

    public RuntimeNameException(ProcessHost host, string message, Exception innerException) : base(message, innerException)
    {
        // A null host leaves the runtime name null instead of failing the constructor.
        if (host != null)
        {
            SetRuntimeName(host.GetRuntimeName());
        }
    }

    protected RuntimeNameException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        if (info != null)
        {
            // Reads the value that GetObjectData stores, so both key strings must stay identical.
            SetRuntimeName(info.GetString("RuntimeName"));
        }
    }

    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("RuntimeName", GetRuntimeName());
    }

    public override string Message
    {
        get
        {
            string message = base.Message;
            if (InnerException != null)
            {
                // Only one level is appended, e.g. "Load failed" with inner "Not found" yields
                // "Load failed\nNot found".
                message = message + "\n" + InnerException.Message;
            }
            return message;
        }
    }
}
