/*
 * Implements IPelmeVoLogger<T> by sending traces and exceptions to Application Insights through
 * TelemetryClient. Every item carries a shared dictionary of context properties: the app category
 * and name, the current user, and the request path. The constructor fills this dictionary once, so
 * the values are those present when the instance was built.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.AspNetCore.Http;
using TaltaVel.Exceptions;
using TaltaVel.Models;
using System;
using System.Collections.Generic;
using Valsadex.Common.Logging;
using Valsadex.Common.Exceptions;

namespace TaltaVel.Logging
{
    /// <inheritdoc />
    public class AppInsightsLogger<T> : IPelmeVoLogger<T>
    {
        private TelemetryClient telemetryClient;
        private readonly LoggedInUser loggedInUser;
        private LoggingSettings loggingSettings;
        private Dictionary<string, string> additionalInfoParams = new Dictionary<string, string>();

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="telemetryClient"></param>
        /// <param name="userInfo"></param>
        /// <param name="contextAccessor"></param>
        /// <param name="loggingSettings"></param>
        public AppInsightsLogger(TelemetryClient telemetryClient, LoggedInUser userInfo, IHttpContextAccessor contextAccessor, LoggingSettings loggingSettings)
        {
            this.telemetryClient = telemetryClient;
            // A null user is replaced by an empty LoggedInUser, so the user entries take whatever
            // values an empty instance holds instead of causing an exception.
            this.loggedInUser = userInfo ?? new LoggedInUser();
            // Add would throw on a duplicate key, but the six keys are distinct. Values may be
            // null; for example, RequestPath is null when there is no current HTTP context.
            additionalInfoParams.Add("AppCategory", loggingSettings?.AppCategory);
            additionalInfoParams.Add("AppName", loggingSettings?.AppName);
            additionalInfoParams.Add("UserId", loggedInUser?.UserId);
            additionalInfoParams.Add("UserName", loggedInUser?.Name);
            additionalInfoParams.Add("UserEmail", loggedInUser?.Email);
            additionalInfoParams.Add("RequestPath", contextAccessor?.HttpContext?.Request.Path.ToString());
        }

        /// <inheritdoc />
        public void LogException(Exception exception)
        {
            // The shared dictionary is passed unchanged, so these items carry only the
            // constructor's properties.
            telemetryClient.TrackException(exception, additionalInfoParams);
        }

        /// <inheritdoc />
        public void LogDebug(string message)
        {
            telemetryClient.TrackTrace(message, additionalInfoParams);
        }

        /// <inheritdoc />
        public void LogException(BaseException exception)
        {
            // "Message" is set on a copy, so it doesn't stay on this instance's later traces and
            // exceptions.
            var properties = new Dictionary<string, string>(additionalInfoParams);
            // With no inner exception, both null-conditional parts interpolate as empty, so the
            // text ends "Info: , ".
            properties["Message"] = $"Exception : {exception.GetType().Name}, Action: {exception.Action}, " +
                $"Info: {exception.InnerException?.GetType().Name}, {exception.InnerException?.Message}";

            telemetryClient.TrackException(exception, properties);
            
        }
    }
}
