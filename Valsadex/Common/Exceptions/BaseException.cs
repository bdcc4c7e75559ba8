/*
 * Exception that carries an Action string beside its message and optional inner exception.
 */
namespace Valsadex.Common.Exceptions;

public class BaseException : Exception
{
    public string Action { get; }

    public BaseException(string action, string message, Exception innerException = null) : base(message, innerException)
    {
        Action = action;
    }
}
