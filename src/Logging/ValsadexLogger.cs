/*
 * Implements IPelmeVoLogger<T> on top of ILogger<T> message templates. Every call appends a fixed
 * suffix with four named placeholders (UserId, Email, Name, RequestPath) to the caller's message.
 * Because templates match arguments to placeholders by position, each call passes the caller's
 * data first and the four context values last. The context values are captured once in the
 * constructor and reused by every call on this instance.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using TaltaVel.Exceptions;
using TaltaVel.Models;
using Valsadex.Common.Exceptions;
using Valsadex.Common.Logging;
using System;
using System.Collections.Generic;

namespace TaltaVel.Logging
{
    /// <summary>
    /// Logging opearation using the Default ILogger
    /// </summary>
    public class ValsadexLogger<T> : IPelmeVoLogger<T>
    {
        private readonly ILogger<T> logger;
        private readonly LoggedInUser loggedInUser;
        private string additionalInfo;
        private object[] additionalInfoParams;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="userInfo"></param>
        public ValsadexLogger(ILogger<T> logger, LoggedInUser userInfo, IHttpContextAccessor contextAccessor)
        {
            this.logger = logger;
            this.loggedInUser = userInfo ?? new LoggedInUser();
            // The placeholders are listed in the same order as the values in additionalInfoParams
            // below; reordering one list without the other attaches values to the wrong names.
            additionalInfo = "\n User Info - UserId {UserId}, Email {Email} and Name {Name}" +
                "\n Request Path {RequestPath}";

            // The request path is null when there is no current HTTP context.
            additionalInfoParams = new object[] { 
                loggedInUser.UserId, 
                loggedInUser.Email, 
                loggedInUser.Name,
                contextAccessor?.HttpContext?.Request.Path
            };
        }

        /// <inheritdoc />
        public void LogException(string message)
        {
            // A null message becomes empty, so the template is just the context suffix.
            logger.LogError((message ?? string.Empty) + additionalInfo, additionalInfoParams);
        }

        /// <inheritdoc />
        public void LogException(Exception exception, string message)
        {
            logger.LogError(exception, (message ?? string.Empty) + additionalInfo, additionalInfoParams);
        }

        /// <inheritdoc />
        public void LogException(string message, params object[] data)
        {
            // For example, "Order {OrderId} failed" with data [42] gives the arguments [42,
            // UserId, Email, Name, RequestPath], so OrderId receives 42 and the suffix
            // placeholders receive the rest.
            object[] newParams = CombineWithAdditionalInfo(data);
            logger.LogError((message ?? string.Empty) + additionalInfo, newParams);
        }

        /// <inheritdoc />
        public void LogException(Exception exception, string message, params object[] data)
        {
            object[] newParams = CombineWithAdditionalInfo(data);
            logger.LogError(exception, (message ?? string.Empty) + additionalInfo, newParams);
        }

        /// <inheritdoc />
        public void LogDebug(string message, params object[] data)
        {
            object[] newParams = CombineWithAdditionalInfo(data);
            logger.LogDebug((message ?? string.Empty) + additionalInfo, newParams);
        }

        /// <inheritdoc />
        public void LogException(Exception exception)
        {
            // The exception message fills a fifth placeholder after the user template, so braces in
            // it are not read as placeholders.
            logger.LogError(exception, this.additionalInfo + ", Message: {Message}", [.. additionalInfoParams, exception.Message]);
        }

        private object[] CombineWithAdditionalInfo(object[] data)
        {
            // The result has data.Length + 4 slots. The caller's data fill the front so that they
            // line up with the placeholders in the caller's message, which come before the suffix.
            object[] newParams = new object[data.Length + additionalInfoParams.Length];
            data.CopyTo(newParams, 0);
            additionalInfoParams.CopyTo(newParams, data.Length);
            return newParams;
        }

        /// <inheritdoc />
        public void LogDebug(string message)
        {
            // Uses the same suffix and arguments as LogException(string) but at Debug level, so
            // the output depends on the configured minimum level.
            logger.LogDebug((message ?? string.Empty) + additionalInfo, additionalInfoParams);
        }

        /// <inheritdoc />
        public void LogException(BaseException exception)
        {
            // The cast makes overload resolution choose LogException(Exception). Without it, this
            // call would resolve to this same method and recurse.
            LogException((Exception)exception);
        }
    }
}
