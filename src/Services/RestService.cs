/*
 * Asks the portal API for the current app version and returns the reply as a Status. An error is
 * returned as data rather than thrown, so the caller decides what to do by checking ErrorCode.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SelneNex.Models;

namespace SelneNex.Services
{
    public class RestService
    {
        #region "Rest Client"

        #region "Declarations"
       
        private HttpClient _client;

        #endregion

        #region "Methods "

        public RestService()
        {
            _client = new HttpClient();
        }

        public async Task<Status> GetVersion()
        {
            Status st = new Status();
            try
            {

                // The endpoint has no format placeholders, so Format returns it unchanged.
                Uri uri = new Uri(string.Format(Constants.GetVersion, string.Empty));
                // ConfigureAwait(false) lets the rest of the method run off the UI thread, which
                // is fine because it touches no UI.
                HttpResponseMessage response = await _client.GetAsync(uri).ConfigureAwait(false);
                // A non-success status keeps the empty Status, whose null ErrorCode makes the
                // caller skip the update prompt.
                if (response.IsSuccessStatusCode)
                {
                    string responseData = response.Content.ReadAsStringAsync().Result;
                    st = JsonConvert.DeserializeObject<Status>(responseData);
                }
            }
            catch (Exception ex)
            {
                // Code "2" marks a failed request; CheckAppVersion acts only on "1", so a failure
                // shows no prompt.
                st.ErrorCode = "2";
                st.ErrorMessage = "\\tERROR {0}" + ex.Message;
            }
            return st;
        }

        #endregion

        #endregion
    }
}
