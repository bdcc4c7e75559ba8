/*
 * Generic logging contract with a debug message and two exception overloads, one of which takes
 * BaseException.
 */
using Valsadex.Common.Exceptions;

namespace Valsadex.Common.Logging;

public interface IPelmeVoLogger<T>
{
    void LogException(Exception exception);

    void LogDebug(string message);

    void LogException(BaseException exception);
}
