using EPiServer.Logging;
using Episerver.Marketing.Connector.Marketo.Services.REST.Responses;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Episerver.Marketing.Connector.Marketo.Internal
{
    /// <summary>
    /// Re-runs a Marketo call while its JSON response lists an error whose code is in the
    /// configured set.
    /// </summary>
    public class MarketoErrorRetryPolicy
    {
        private HashSet<string> _detectErrors;

        /// <summary>
        /// The max number of retries
        /// </summary>
        public int Retries { get; set; }

        /// <summary>
        /// The base delay between retries
        /// </summary>
        public TimeSpan RetryDelay { get; set; }

        /// <summary>
        /// Constructs an exponential backoff retry policy for handling marketo error
        /// </summary>
        /// <param name="retries">Number of retries, must be non-negative.</param>
        /// <param name="retryDelay">Retry delay, must be non-negative.</param>
        /// <param name="detectErrors">Errors need to retry</param>
        /// <exception cref="ArgumentOutOfRangeException">Throws argument exception if argument is invalid.</exception>
        public MarketoErrorRetryPolicy(IEnumerable<string> detectErrors, int retries, TimeSpan retryDelay)
        {
            if (retries < 0)
            {
                throw new ArgumentOutOfRangeException("retries", "Number of retries cannot be negative");
            }

            if (retryDelay < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException("retryDelay", "Retry delay cannot be negative");
            }

            // This caps the total backoff at 120s. For example, retries 3 with a 1s delay gives
            // (8-1)*1000 = 7000 ms, which is allowed.
            if ((Math.Pow(2, retries) - 1) * retryDelay.TotalMilliseconds > TimeSpan.FromSeconds(120).TotalMilliseconds)
            {
                throw new ArgumentOutOfRangeException("retries", "The maximum exponential backoff ((2^retries)-1)*retryDelay cannot be larger than 120s");
            }

            Retries = retries;
            RetryDelay = retryDelay;
            // A null detectErrors throws here.
            _detectErrors = new HashSet<string>(detectErrors.Distinct());
        }

        private static readonly ILogger _log = LogManager.GetLogger(typeof(MarketoErrorRetryPolicy));

        /// <summary>
        /// Matching uses the string form of the error code, so detectErrors must hold codes in that
        /// same form.
        /// </summary>
        private bool HasErrorResponse(RESTAPIError error)
                => _detectErrors.Contains(error.Code.ToString());

        /// <summary>
        /// Executes an async task and backoff if has error response.
        /// </summary>
        /// <typeparam name="TResult">The type of the return value from the executable action.</typeparam>
        /// <param name="method">The executable action.</param>
        /// <returns>The response content</returns>
        public async Task<string> ExecuteAsync<TResult>(Func<Task<string>> method)
        {
            var currentRetryCount = 0;
            while (true)
            {
                try
                {
                    //get response from call
                    var response = await method.Invoke();

                    // Deserialize to RESTAPIResponse
                    var apiResponse = JObject.Parse(response).ToObject<RESTAPIResponse<TResult>>();

                    // Detect errors
                    if (apiResponse.Errors != null && apiResponse.Errors.Any(HasErrorResponse))
                    {
                        // With Retries 0, the first detected error throws at once.
                        if (++currentRetryCount <= Retries)
                        {
                            // Retry
                            _log.Warning(string.Format(CultureInfo.CurrentCulture,
                                "A Error detected, about to do retry {0} of {1}.",
                                currentRetryCount, Retries));

                            var random = new Random();
                            // Retry n waits (2^n - 1) times a random jitter in [0.8, 1.2) of
                            // RetryDelay. For example, retry 2 with 1s waits 2400-3599 ms.
                            await Task.Delay((int)((Math.Pow(2, currentRetryCount) - 1) * random.Next(
                                (int)(RetryDelay.TotalMilliseconds * 0.8),
                                (int)(RetryDelay.TotalMilliseconds * 1.2))));
                        }
                        else
                        {
                            throw new DataException(string.Format(CultureInfo.InvariantCulture,
                                "A Limit Exceeded error. Retried {0} times before giving up", Retries));
                        }
                    }
                    else
                    {
                        // The raw response string is returned. Responses with no errors, or only
                        // unlisted errors, are returned without retry.
                        return response;
                    }
                }
                catch (Exception ex)
                {
                    // Every exception is logged and rethrown, including the DataException above
                    // and JSON parse failures; none of them are retried.
                    _log.Warning($"Some error occured when retry execute Marketo request: {ex}");
                    throw;
                }
            }
        }
    }
}
