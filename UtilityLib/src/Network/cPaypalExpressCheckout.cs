/*
 * Runs the two server calls of a PayPal Express Checkout payment over its name-value-pair HTTP
 * interface. Each public method shows the view model's wait panel, then starts a background task.
 * The task builds a form-encoded body, posts it to the live or sandbox endpoint chosen by the
 * debug flag, and parses the reply as a query string. It then hides the panel and calls the
 * callback through the view model's Dispatcher. SetExpressCheckout reports a token;
 * DoExpressCheckoutPayment takes a token and payer id and reports a transaction id. Failures,
 * including exceptions, reach the callback as "" with the error flag set.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using UtilityLib.ViewModel;

namespace UtilityLib.Network
{
    public class cPaypalExpressCheckout
    {
        private const string endpointUrl = "https://api-3t.paypal.com/nvp";
        private const string endpointUrlDebug = "https://api-3t.sandbox.paypal.com/nvp";
        private const string VERSION = "109";
        /// <summary>
        /// Every amount is sent in this currency with this payment action.
        /// </summary>
        private const string CURRENCYCODE = "EUR";
        private const string PAYMENTACTION = "Sale";

        /// <summary>
        /// Chooses the sandbox endpoint instead of the live one for both calls.
        /// </summary>
        private bool _debug;
        /// <summary>
        /// Supplies the WaitPanel and the Dispatcher used to hand results back, so it must be set
        /// before either public method runs.
        /// </summary>
        private cBaseViewModel _viewModel;
        private string _user = "";
        private string _password = "";
        private string _signature = "";
        private string _cancelUrl = "";
        private string _returnUrl = "";

        public cPaypalExpressCheckout(cBaseViewModel aViewModel, string aUser, string aPassword, string aSignature, string aCancelUrl, string aReturnUrl, bool aDebug = false)
        {
            this._viewModel = aViewModel;
            this._debug = aDebug;
            this._user = aUser;
            this._password = aPassword;
            this._signature = aSignature;
            this._cancelUrl = aCancelUrl;
            this._returnUrl = aReturnUrl;
        }

        /// <summary>
        /// Builds the SetExpressCheckout body, URL-encoding the credentials and both URLs. The
        /// amount uses the current culture's decimal text with commas turned into dots, e.g. 12.50m
        /// under a comma-decimal culture gives "12,50", which is sent as "12.50".
        /// </summary>
        private string GetParamsSetExpressCheckout(string aItemDescr, decimal aTotalPrice, int aQty)
        {
            return "USER=" + HttpUtility.UrlEncode(_user) + "&PWD=" + HttpUtility.UrlEncode(_password) + "&SIGNATURE=" + HttpUtility.UrlEncode(_signature) + "&METHOD=SetExpressCheckout&VERSION="+VERSION+"&AMT=" + aTotalPrice.ToString().Replace(",", ".") + "&CURRENCYCODE="+CURRENCYCODE+"&PAYMENTACTION="+PAYMENTACTION+"&CANCELURL=" + HttpUtility.UrlEncode(_cancelUrl) + "&RETURNURL=" + HttpUtility.UrlEncode(_returnUrl) + "&SOLUTIONTYPE=Sole";
        }

        /// <summary>
        /// Posts the body synchronously as UTF-8 form data and returns the whole reply text.
        /// ContentLength must be set before the request stream is opened. A non-success HTTP status
        /// makes GetResponse throw WebException, which the callers' catch blocks turn into an error
        /// callback.
        /// </summary>
        private static string PostNvp(string aUrl, string aBody)
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(aUrl));
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";
            byte[] lData = Encoding.UTF8.GetBytes(aBody);
            httpWebRequest.ContentLength = lData.Length;
            using (Stream lStream = httpWebRequest.GetRequestStream())
            {
                lStream.Write(lData, 0, lData.Length);
            }
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            using (StreamReader reader = new StreamReader(httpWebResponse.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Builds the DoExpressCheckoutPayment body with the token and payer id URL-encoded. The
        /// amount is formatted the same way as for SetExpressCheckout, so both calls send the same
        /// text for the same value.
        /// </summary>
        private string GetParamsDoExpressCheckoutPayment(string aToken, string aPayerId, decimal aTotalPrice)
        {
            return string.Format("USER={0}&PWD={1}&SIGNATURE={2}&METHOD=DoExpressCheckoutPayment&TOKEN={3}&PAYERID={4}&VERSION={5}&AMT={6}&CURRENCYCODE={7}&PAYMENTACTION={8}"                                ,HttpUtility.UrlEncode(this._user), HttpUtility.UrlEncode(this._password), HttpUtility.UrlEncode(this._signature), HttpUtility.UrlEncode(aToken), HttpUtility.UrlEncode(aPayerId), VERSION, aTotalPrice.ToString("G").Replace(",", "."), CURRENCYCODE, PAYMENTACTION);
        }

        /// <summary>
        /// Receives the token, or "" with aError true on failure.
        /// </summary>
        public delegate void SetExpressCheckoutCallBack(string aToken, bool aError);
        /// <summary>
        /// Shows the panel on the calling thread and returns at once; the request and the callback
        /// happen later. The catch only covers a failure to start the task, in which case the
        /// callback runs synchronously on the caller.
        /// </summary>
        public void SetExpressCheckout(string aItemDescr, decimal aTotalPrice, int aQty, SetExpressCheckoutCallBack aCallback)
        {
            try
            {
                this._viewModel.WaitPanel.Show("Connessione con paypal");
                Task.Factory.StartNew(() =>
                {
                    this.SetExpressCheckoutAsync(aItemDescr, aTotalPrice, aQty, aCallback);
                });
            }
            catch (Exception ex)
            {
                this._viewModel.WaitPanel.Hide();
                Console.WriteLine("Errore Generico PayPal SetExpressCheckout: " + ex.Message);
                aCallback("", true);
            }
        }

        /// <summary>
        /// Runs on a worker thread, so every use of the wait panel and the callback goes through
        /// Dispatcher.Invoke.
        /// </summary>
        private void SetExpressCheckoutAsync(string aItemDescr, decimal aTotalPrice, int aQty, SetExpressCheckoutCallBack aCallback)
        {
            string lToken = "";
            try
            {
                string url = endpointUrl;
                if(this._debug)
                {
                    url = endpointUrlDebug;
                }
                string urlParameters = GetParamsSetExpressCheckout(aItemDescr, aTotalPrice, aQty);

                string responseMessage = PostNvp(url, urlParameters);
                // The panel is hidden before the reply is inspected, so it closes on both the
                // token and the no-token path.
                this._viewModel.Dispatcher.Invoke(this._viewModel.WaitPanel.Hide);
                // A reply that does not contain the text TOKEN anywhere counts as failure.
                // Otherwise the value is read with ParseQueryString, which URL-decodes it.
                if (responseMessage.Contains("TOKEN"))
                {
                    lToken = HttpUtility.ParseQueryString(responseMessage).Get("TOKEN");

                    this._viewModel.Dispatcher.Invoke(() =>
                    {
                        aCallback(lToken, false);
                    });
                }
                else
                {
                    this._viewModel.Dispatcher.Invoke(() =>
                    {
                        aCallback("", true);
                    });
                }
            }
            catch(Exception ex)
            {
                // Any exception, e.g. a WebException from PostNvp, hides the panel and reports
                // ("", true).
                Console.WriteLine("Errore PayPal SetExpressCheckout: " + ex.Message);
                this._viewModel.Dispatcher.Invoke(this._viewModel.WaitPanel.Hide);
                this._viewModel.Dispatcher.Invoke(() =>
                {
                    aCallback("", true);
                });
            }
        }

        /// <summary>
        /// Receives the transaction id, or "" with aError true on failure.
        /// </summary>
        public delegate void DoExpressCheckoutPaymentCallBack(string aTransactionId, bool aError);
        public void DoExpressCheckoutPayment(string aToken, string aPayerId, decimal aTotalPrice, DoExpressCheckoutPaymentCallBack aCallback)
        {

            try
            {
                this._viewModel.WaitPanel.Show("Conclusione pagamento");
                Task.Factory.StartNew(() =>
                {
                    this.DoExpressCheckoutPaymentAsync(aToken, aPayerId, aTotalPrice, aCallback);
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine("Errore Generico PayPal DoExpressCheckoutPayment: " + ex.Message);
                this._viewModel.WaitPanel.Hide();
                aCallback("", true);
            }
        }

        /// <summary>
        /// Runs on a worker thread like SetExpressCheckoutAsync and marshals the panel and the
        /// callback the same way.
        /// </summary>
        private void DoExpressCheckoutPaymentAsync(string aToken, string aPayerId, decimal aTotalPrice, DoExpressCheckoutPaymentCallBack aCallback)
        {
            try
            {
                string lurl = endpointUrl;
                if (this._debug)
                {
                    lurl = endpointUrlDebug;
                }

                string urlParameters = this.GetParamsDoExpressCheckoutPayment(aToken, aPayerId, aTotalPrice);

                string responseMessage = PostNvp(lurl, urlParameters);

                // Starts as an error and is cleared only by the checks below. Any L_SEVERITYCODE0
                // value keeps it an error. Without that key, a PAYMENTINFO_0_ERRORCODE of "0", or
                // no such key, passes on to the ACK test.
                bool lError = true;

                string severitycode = HttpUtility.ParseQueryString(responseMessage).Get("L_SEVERITYCODE0");
                if (severitycode == null)
                {
                    severitycode = HttpUtility.ParseQueryString(responseMessage).Get("PAYMENTINFO_0_ERRORCODE");
                    if (severitycode == null)
                    {
                        lError = false;
                    }
                    else if (severitycode == "0")
                    {
                        lError = false;
                    }
                }
                if (!lError)
                {
                    string lAck = HttpUtility.ParseQueryString(responseMessage).Get("ACK");
                    // Even with no error code, ACK must be Success or SuccessWithWarning, compared
                    // case-insensitively. A missing ACK is an error.
                    if (lAck == null || !(string.Equals(lAck, "Success", StringComparison.OrdinalIgnoreCase) || string.Equals(lAck, "SuccessWithWarning", StringComparison.OrdinalIgnoreCase)))
                    {
                        lError = true;
                    }
                }
                // The transaction id is read only on success, so a failure always reports "".
                string lTransazione = "";
                if (!lError)
                {
                    lTransazione = HttpUtility.ParseQueryString(responseMessage).Get("TRANSACTIONID");
                }
                // The panel is hidden before the callback runs, since each Invoke completes before
                // the next begins.
                this._viewModel.Dispatcher.Invoke(this._viewModel.WaitPanel.Hide);
                this._viewModel.Dispatcher.Invoke(() =>
                {
                    aCallback(lTransazione, lError);
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine("Errore PayPal DoExpressCheckoutPayment: " + ex.Message);
                this._viewModel.Dispatcher.Invoke(this._viewModel.WaitPanel.Hide);
                this._viewModel.Dispatcher.Invoke(() =>
                {
                    aCallback("", true);
                });
            }
        }
    }
}
