/*
 * Builds one text from an exception and all its inner exceptions, one "TypeName, message" line
 * each.
 */
using System;

namespace garnolia.Utils;

public static class ExceptionUtils
{
    public static string UnpackExceptions(Exception ex, string msg = "")
    {
        Exception exception = ex;
        // With msg "ctx", an InvalidOperationException("a") wrapping an IOException("b") gives
        // "InvalidOperationException, ctx\na\nIOException, b".
        string result = msg == "" ? ex.Message : msg + "\n" + ex.Message;
        Type type = ex.GetType();
        result = type.Name + ", " + result;
        while (exception.InnerException != null)
        {
            exception = exception.InnerException;
            type = exception.GetType();
            result = result + "\n" + type.Name + ", " + exception.Message;
        }
        return result;
    }
}
