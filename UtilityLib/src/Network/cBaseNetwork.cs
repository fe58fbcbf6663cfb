/*
 * Static helpers that talk to HTTP services: push-token registration and removal, multipart photo
 * upload, GET calls that return plain text or JSON deserialized with Newtonsoft.Json, a database
 * update exchange, Google Maps static images and geocoding, and RSS feed parsing. Each helper
 * builds a query string or request body, sends it with HttpClient or HttpWebRequest, and turns the
 * reply into a typed result. Many of them catch failures and return false, null or a service-down
 * flag instead of rethrowing. The photo helpers go through HttpUploadFile, which reads the stream
 * with ReadToEnd. The database helpers share GenericUpdateDatabase, which sends an operation name
 * and reads the reply as YES, NO or a database body. No instance state is kept.
 */
using System;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Json;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Xml.Linq;
using UtilityLib.General;
using System.Globalization;
using System.Text;

namespace UtilityLib.Network
{
    //classe per recuperare news
    public class cRssItem
    {
        /// <summary>
        /// Set by getRssFeedList to the count of items already added, as text, so it records parse
        /// order among kept items.
        /// </summary>
        public string rowNum { get; set; }
        public string title { get; set; }
        public string link { get; set; }
        public string description { get; set; }
        /// <summary>
        /// Left at DateTime.MinValue when the feed item has no pubDate element.
        /// </summary>
        public DateTime pubDate { get; set; }
        public string creator { get; set; }
    }


    public class cBaseNetwork
    {

        public cBaseNetwork()
        {

        }

        /// <summary>
        /// Sends the device id as HWID and the app id as app_id through callFunctionHTTPWithResult
        /// and returns the raw reply text; the OK check is discarded, and request exceptions
        /// propagate to the caller.
        /// </summary>
        public static string unregisterFromPushWoosh(string aDeviceID, string aPushwooshAppID, string url)
        {
            Dictionary<string, string> lDictParams = new Dictionary<string, string>();
            lDictParams.Add("HWID", aDeviceID);
            lDictParams.Add("app_id", aPushwooshAppID);
            string result = "";
            callFunctionHTTPWithResult(url, lDictParams, out result);
            return result;
        }

        public static async Task<string> sendTokenToPushWoosh(int deviceType, string deviceId, string pushwooshAppId, string token, string url)
        {
            using HttpClient httpClient = new HttpClient();

            // Returns the response body. A non-success status makes GetStringAsync throw
            // HttpRequestException.
            return await httpClient.GetStringAsync(string.Format("{0}?device_type={1}&HWID={2}&push_token={3}&app_id={4}", url, deviceType, deviceId, token, pushwooshAppId));
        }

        private static string PWCall(string action, JObject data)
        {
            // The action name is appended to a fixed JSON API base path, so it must be a bare path
            // segment.
            Uri url = new Uri("https://cp.pushwoosh.com/json/1.3/" + action);

            // The payload is wrapped as {"request": data}, the envelope DoPostRequest sends.
            var post = new JObject { new JProperty("request", data) };

            return DoPostRequest(url, post);
        }

        // This method performs the POST request to PW API
        private static string DoPostRequest(Uri url, JObject data)
        {
            // Sends the JSON text as the POST body and prints the reply body to the console; a
            // failure while getting the response is rethrown with the URL in the message.
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.ContentType = "text/json";
            webRequest.Method = "POST";

            HttpWebResponse httpResponse;

            // Disposing the writer flushes and closes the request stream, so the body is complete
            // before GetResponse is called.
            using (StreamWriter requestWriter = new StreamWriter(webRequest.GetRequestStream()))
            {
                requestWriter.Write(data.ToString());
            }

            try
            {
                Console.WriteLine(webRequest.GetResponse());
                httpResponse = (HttpWebResponse)webRequest.GetResponse();
            }
            catch (Exception ex)
            {
                // Only the URL and the original message are kept; the original exception is not
                // attached as the inner exception.
                throw new Exception(string.Format("Problem with {0}, {1}", url.ToString(), ex.Message));
            }

            using (StreamReader responseReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                Console.WriteLine(responseReader.ReadToEnd());
            }

            return "";
        }

        /// <summary>
        /// converte un oggetto File in un oggetto di tipo array di bytes
        /// </summary>
        /// <param name="stream">stream dell'oggetto da convertire</param>
        /// <returns></returns>
        public static byte[] ReadToEnd(System.IO.Stream stream)
        {
            // Reads the whole stream from position 0, whatever the current position, and restores
            // the original position in finally even if a read throws. The stream must support
            // seeking.
            long originalPosition = stream.Position;
            stream.Position = 0;

            try
            {
                // The buffer starts at 4096 bytes and doubles each time it fills while more data
                // remains.
                byte[] readBuffer = new byte[4096];

                int totalBytesRead = 0;
                int bytesRead;

                while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
                {
                    totalBytesRead += bytesRead;

                    // A full buffer may or may not mean end of stream, so one byte is probed with
                    // ReadByte. A real byte is kept by writing it into the doubled buffer.
                    // Example: a 5000-byte stream fills 4096, the probe returns byte 4097, the
                    // buffer grows to 8192 holding 4097 bytes, and the next Read gets the
                    // remaining 903.
                    if (totalBytesRead == readBuffer.Length)
                    {
                        int nextByte = stream.ReadByte();
                        if (nextByte != -1)
                        {
                            byte[] temp = new byte[readBuffer.Length * 2];
                            Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
                            Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
                            readBuffer = temp;
                            totalBytesRead++;
                        }
                    }
                }

                byte[] buffer = readBuffer;
                // Trims to the exact count. A stream of exactly 4096 bytes skips the copy because
                // the probe returns -1 and the length already matches. An empty stream gives a
                // zero-length array.
                if (readBuffer.Length != totalBytesRead)
                {
                    buffer = new byte[totalBytesRead];
                    Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
                }
                return buffer;
            }
            finally
            {
                stream.Position = originalPosition;
            }
        }
        /// <summary>
        /// funzione per utilizzare il webservice di caricamento delle foto
        /// </summary>
        /// <param name="url">url del webservice immagini</param>
        /// <param name="file">stream del file</param>
        /// <param name="paramName">nome del file da passare tramite web service</param>
        /// <param name="contentType">contentType del parametro</param>
        /// <param name="nvc">namevaluecollection per inviare parametri</param>
        /// <returns></returns>
        public static bool HttpUploadFile(string url, MemoryStream file, string paramName, string contentType, Dictionary<string, string> nvc)
        {
            // The boundary is a fixed dash prefix plus the current tick count in hex, so it
            // changes on every call.
            string boundary = "---------------------------" + DateTime.Now.Ticks.ToString("x");
            // Each part is introduced by CRLF, two dashes and the boundary.
            byte[] boundarybytes = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "\r\n");

            HttpWebRequest wr = (HttpWebRequest)WebRequest.Create(url);
            wr.ContentType = "multipart/form-data; boundary=" + boundary;
            wr.Method = "POST";

            System.IO.Stream rs = wr.GetRequestStream();



            // Each dictionary entry becomes one text form field. A null nvc throws here, before
            // any response is read.
            foreach (string key in nvc.Keys)
            {
                rs.Write(boundarybytes, 0, boundarybytes.Length);
                string formitem = string.Format("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}", key, nvc[key]);
                byte[] formitembytes = System.Text.Encoding.UTF8.GetBytes(formitem);
                rs.Write(formitembytes, 0, formitembytes.Length);
            }
            rs.Write(boundarybytes, 0, boundarybytes.Length);

            // The file part always uses the field name "foto"; paramName becomes the filename, not
            // the field name.
            string headerTemplate = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n", "foto", paramName, contentType);
            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(headerTemplate);
            rs.Write(headerbytes, 0, headerbytes.Length);

            // The whole stream is sent from its start, and ReadToEnd leaves the caller's stream
            // position unchanged.
            byte[] fileBytes = ReadToEnd(file);

            rs.Write(fileBytes, 0, fileBytes.Length);
            // The closing boundary carries two trailing dashes and ends the multipart body.
            byte[] trailer = System.Text.Encoding.UTF8.GetBytes("\r\n--" + boundary + "--\r\n");
            rs.Write(trailer, 0, trailer.Length);

            // Closing the request stream completes the body before GetResponse is called.
            rs.Close();

            WebResponse wresp = null;
            try
            {
                // Any exception while getting the response, including an HTTP error status, gives
                // false. Exceptions while building the body above are not caught and propagate.
                wresp = wr.GetResponse();
                wresp.Close();

                return true;
            }
            catch
            {
                if (wresp != null)
                {
                    wresp.Close();
                    wresp = null;
                }
                return false;
            }
            finally
            {
                wr = null;
            }
        }

        /// <summary>
        /// chiamata ad un url e restituzione se il risultato e' OK
        /// </summary>
        /// <param name="aUrl">url completo </param>
        /// <param name="aParams">parametri per la chiamata passati sottoforma di dictionary di stringhe</param>
        /// <returns></returns>
        public static bool callFunctionHTTP(string aUrl, Dictionary<string, string> aParams)
        {
            string result = string.Empty;
            // Same call as callFunctionHTTPWithResult with the reply text dropped; true only when
            // the body is exactly OK.
            return callFunctionHTTPWithResult(aUrl, aParams, out result);
        }


        /// <summary>
        /// chiamata ad un url e restituzione se il risultato e' OK
        /// </summary>
        /// <param name="aUrl">url completo </param>
        /// <param name="aParams">parametri per la chiamata passati sottoforma di dictionary di stringhe</param>
        /// <returns></returns>
        public static bool callFunctionHTTPWithResult(string aUrl, Dictionary<string, string> aParams, out string aResult, string iFakeReferer = "")
        {
            // Builds the query from the dictionary in enumeration order and appends it to aUrl,
            // which should not already contain a query. Example: {a: "1", b: "x y"} gives
            // ?a=1&b=x%20y.
            string lStrParams = "";
            //parametri 
            aResult = "impossibile contattare il server";
            foreach (string lKey in aParams.Keys)
            {
                // The first key is prefixed with "?" and later keys with "&". Values are URL-encoded.
                if (lStrParams == "") lStrParams = "?"; else lStrParams += "&";
                lStrParams += lKey + "=" + Uri.EscapeDataString(aParams[lKey] ?? "");
            }


            using HttpClient httpClient = new HttpClient();

            // Blocks on the async call through .Result, so a failure surfaces as an
            // AggregateException. A non-success status also throws, and aResult never reaches the
            // caller.
            string response = httpClient.GetStringAsync(aUrl + lStrParams).Result;

            aResult = response;

            // The comparison is exact and case-sensitive: "ok" or "OK" followed by a newline gives
            // false, while aResult still holds the body.
            return (response == "OK");
        }

        /// <summary>
        /// chiamata ad un url e restituzione se il risultato e' OK
        /// </summary>
        /// <param name="aUrl">url completo </param>
        /// <param name="aParams">parametri per la chiamata passati sottoforma di dictionary di stringhe</param>
        /// <returns></returns>
        public static bool getDatiTabellaJson<T>(string aUrl, string aParams, out List<T> aData, out bool aServiceDown)
        {
            // Expects a JSON array body. It is parsed with System.Json to check its shape, then
            // its text is deserialized with Newtonsoft.Json into List<T>. Returns true with aData
            // set on 200. Returns false with aServiceDown false on 404, and false with
            // aServiceDown true on any other status or error.
            string lParam;
            aData = null;
            aServiceDown = false;
            try
            {
                //parametri 
                lParam = aUrl;
                // aParams is appended after "?" exactly as given, so it must already be an encoded
                // query string without the leading "?".
                if (!string.IsNullOrEmpty(aParams)) lParam += "?" + aParams;

                var request = WebRequest.Create(lParam);
                request.Method = "GET";
                request.ContentType = "application/json";
                try
                {
                    using (var response = request.GetResponse() as HttpWebResponse)
                    {
                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            return false;
                        }
                        else if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (var sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                            {
                                // The cast throws InvalidCastException when the body is a JSON
                                // object instead of an array; the outer catch then reports the
                                // service as down.
                                JsonArray jsonDoc = (JsonArray)JsonValue.Load(sr);
                                aData = JsonConvert.DeserializeObject<List<T>>(jsonDoc.ToString());
                            }
                        }
                        else
                        {
                            aServiceDown = true;
                            return false;
                        }
                    }
                }
                catch (WebException we)
                {
                    // HttpWebRequest throws WebException for error statuses. A 404 returns false
                    // with aServiceDown left false; any other status sets it.
                    if (((HttpWebResponse)we.Response).StatusCode != HttpStatusCode.NotFound)
                    {
                        aServiceDown = true;
                        Console.WriteLine("Errore richiesta dati: " + we.Message);
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                aServiceDown = true;
                Console.WriteLine("Errore richicesta dati: " + ex.Message);
                return false;
            }
            return true;
        }

        public static bool getDatiRecordJson<T>(string aUrl, string aParams, out T aData, out bool aServiceDown, NetworkCredential aCredential = null)
        {
            // Single-object counterpart of getDatiTabellaJson. It has the same status handling and
            // flags and optional credentials, and it deserializes the body directly into T with
            // Newtonsoft.Json.
            string lParam;
            aData = default(T);
            aServiceDown = false;
            try
            {
                //parametri 
                lParam = aUrl;
                if (aParams != null && aParams != "") lParam += "?" + aParams;

                var request = WebRequest.Create(lParam);
                request.Method = "GET";
                // Credentials are set only when given; otherwise the request keeps its defaults.
                if (aCredential != null) request.Credentials = aCredential;
                request.ContentType = "application/json";
                try
                {
                    using HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        return false;
                    }
                    else if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            string lStrJson = sr.ReadToEnd();
                            // A closing brace is appended when an object body (blank space trimmed)
                            // does not end with one. An empty body makes the index throw, which the
                            // outer catch reports as service down.
                            lStrJson = lStrJson.Trim();
                            if (lStrJson[0] == '{' && lStrJson[lStrJson.Length - 1] != '}') lStrJson = lStrJson + "}";
                            // Example: a body of {"id":5 is sent here as {"id":5}, while a body
                            // starting with [ passes unchanged.
                            aData = JsonConvert.DeserializeObject<T>(lStrJson);
                        }
                    }
                    else
                    {
                        aServiceDown = true;
                        return false;
                    }
                }
                catch (WebException we)
                {
                    // As in getDatiTabellaJson, a 404 reported as an exception returns false
                    // without marking the service down.
                    if (((HttpWebResponse)we.Response).StatusCode != HttpStatusCode.NotFound)
                    {
                        aServiceDown = true;
                        Console.WriteLine("Errore richiesta dati: " + we.Message);
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                aServiceDown = true;
                Console.WriteLine("Errore richicesta dati: " + ex.Message);
                return false;
            }
            return true;
        }

        public static bool GenericSendFoto(string aUrl, MemoryStream aFoto, Dictionary<string, string> aParams)
        {
            // Names the upload foto_<ticks>.jpg with content type image/jpeg; the result is
            // HttpUploadFile's true or false.
            string paramName = string.Format("foto_{0}", DateTime.Now.Ticks);
            return HttpUploadFile(aUrl, aFoto, paramName + ".jpg", "image/jpeg", aParams);
        }

        public static bool GenericUpdateDatabase(string aUrl, string aDbVersion, string aOperator, string aCliente, out MemoryStream aNewDb)
        {
            // Sends version, operation and client as unescaped query values and buffers the whole
            // reply, then reads it as text to classify it. YES gives true with aNewDb null. NO
            // gives false with aNewDb null. An empty body gives false with the empty stream left
            // in aNewDb. Any other body counts as a new database and gives true with aNewDb kept.
            // Network and status errors are not caught here.
            aNewDb = null;
            string lParam = string.Format("?version={0}&op={1}&cliente={2}", aDbVersion, aOperator, aCliente);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(aUrl + lParam);
            request.Method = "GET";
            using Stream str = ((HttpWebResponse)request.GetResponse()).GetResponseStream();

            aNewDb = new MemoryStream();
            str.CopyTo(aNewDb);
            // Rewinds so the text check reads from the first byte.
            aNewDb.Seek(0, SeekOrigin.Begin);
            // The StreamReader is not disposed, because disposing it would close aNewDb before it
            // is handed to the caller.
            string testo = new StreamReader(aNewDb).ReadToEnd();
            if (testo == "YES")
            {
                aNewDb.Dispose();
                aNewDb = null;
                return true;
            }
            else if (testo == "NO")
            {
                aNewDb.Dispose();
                aNewDb = null;
                return false;
            }
            else if (testo != "")
            {
                return true;
            }
            return false;

        }

        public static MemoryStream GenericGetNewDatabase(string aUrl, string aDbVersion, string aCliente, out bool aIsObsolete)
        {
            // Runs the exchange with op=update. A stream is returned only for a reply that is not
            // YES, NO or empty. aIsObsolete takes the exchange's result, so YES gives true with a
            // null stream. Any exception gives false and null.
            aIsObsolete = true;
            MemoryStream lNewDb = null;
            try
            {
                aIsObsolete = GenericUpdateDatabase(aUrl, aDbVersion, "update", aCliente, out lNewDb);
            }
            catch
            {
                aIsObsolete = false;
                lNewDb = null;
            }

            return lNewDb;
        }

        public static bool GenericIsDatabaseObsolete(string aUrl, string aDbVersion, string aCliente)
        {
            // Runs the exchange with op=check and keeps only the boolean. It is true for YES or
            // any other non-empty reply, and false for NO, an empty reply or any exception, which
            // the empty catch swallows.
            bool lIsObsolete = false;
            try
            {
                MemoryStream lNewDb = null;
                lIsObsolete = GenericUpdateDatabase(aUrl, aDbVersion, "check", aCliente, out lNewDb);
            }
            catch
            {
            }

            return lIsObsolete;
        }

        public static async Task<MemoryStream> GetStaticMap(string apyKey, double latitude, double longitude, bool highRes = false, double width = -1, double height = -1)
        {
            try
            {
                // Downloads a roadmap image centred on the point at zoom 16 with a green marker
                // there, or returns null on any failure. The size comes from width and height when
                // width is not -1, else 440x440 for highRes, else 220x220.
                string size = "220x220";
                if (width != -1)
                {
                    size = string.Format("{0}x{1}", width, height);
                }
                else if (highRes)
                {
                    size = "440x440";
                }
                // Convert.ToString uses the current culture, so a decimal comma is replaced by a
                // dot; for example 45,4642 becomes 45.4642. %7C is the encoded separator between
                // marker options.
                string url = "https://maps.googleapis.com/maps/api/staticmap?center=" + Convert.ToString(latitude).Replace(",", ".") + "," + Convert.ToString(longitude).Replace(",", ".") + "&zoom=16&size=" + size + "&maptype=roadmap&markers=color:green%7Clabel:.%7C" + Convert.ToString(latitude).Replace(",", ".") + "," + Convert.ToString(longitude).Replace(",", ".") + "&sensor=false";

                // The key parameter is added only when apyKey is not the empty string.
                if (apyKey != "")
                {
                    url = url + "&key=" + apyKey;
                }

                using (var client = new HttpClient())
                {
                    return new MemoryStream(await client.GetByteArrayAsync(url));
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static cPinItem getCoordinateFromAddress(string address, string googleApiKey)
        {
            // Geocodes the address in Italian and builds a cPinItem from the first result's
            // location and formatted address; any failure, including a network error, gives null.
            try
            {
                // The address is URL-encoded into the query string. A missing result element throws
                // and gives null.
                string url = string.Format("https://maps.googleapis.com/maps/api/geocode/xml?language=it&address={0}&key={1}", Uri.EscapeDataString(address), googleApiKey);

                using (var client = new HttpClient())
                {
                    // Blocks on the async download through .Result.
                    XElement root = XElement.Parse(client.GetStringAsync(url).Result);

                    XElement geometryElement = root.Element(XName.Get("result")).Element(XName.Get("geometry")).Element(XName.Get("location"));

                    // lat and lng are parsed with en-US rules, so the dot decimal separator reads
                    // correctly whatever the device culture is.
                    double latitudine = Convert.ToDouble(geometryElement.Element(XName.Get("lat")).Value, new CultureInfo("en-US"));
                    double longitudine = Convert.ToDouble(geometryElement.Element(XName.Get("lng")).Value, new CultureInfo("en-US"));

                    return new cPinItem() { Latitude = latitudine, Longitude = longitudine, Title = root.Element(XName.Get("result")).Element(XName.Get("formatted_address")).Value };
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static async Task<string> GetAddressFromCoordinate(double latitude, double longitude, string apyKey)
        {
            // Reverse-geocodes the point and returns the first result's formatted address in
            // Italian, or null on any failure, including a reply with no result element.
            try
            {
                // ToString uses the current culture, which may write a comma; it is replaced so
                // that 45,07 is sent as 45.07.
                string lat = latitude.ToString().Replace(",", ".");
                string lon = longitude.ToString().Replace(",", ".");
                string url = string.Format("https://maps.googleapis.com/maps/api/geocode/xml?language=it&latlng={0},{1}&key={2}", lat, lon, apyKey);

                using (var client = new HttpClient())
                {
                    return XElement.Parse(await client.GetStringAsync(url)).Element(XName.Get("result")).Element(XName.Get("formatted_address")).Value;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static List<cRssItem> getRssFeedList(string url)
        {
            // Reads channel/item elements into cRssItem records, newest first. Returns null if the
            // download, the XML parse or the channel lookup fails.
            List<cRssItem> lLstItem = new List<cRssItem>();
            try
            {
                using (var client = new HttpClient())
                {
                    XElement root = XElement.Parse(client.GetStringAsync(url).Result);
                    IEnumerable<XElement> items = root.Element("channel").Elements("item");
                    foreach (XElement item in items)
                    {
                        cRssItem lItemGenerico = new cRssItem();
                        try
                        {
                            //creo oggetto base
                            lItemGenerico.rowNum = lLstItem.Count.ToString();
                            // title, link and description are copied only when their element
                            // exists; otherwise the property stays null.
                            if (item.Element("title") != null) lItemGenerico.title = item.Element("title").Value;
                            if (item.Element("link") != null) lItemGenerico.link = item.Element("link").Value;
                            if (item.Element("description") != null) lItemGenerico.description = item.Element("description").Value;
                            if (item.Element("pubDate") != null)
                            {
                                string pubDate = item.Element("pubDate").Value + "";
                                // Parsed with en-US rules. A date that cannot be parsed throws, so
                                // the item is skipped by the catch below and never added.
                                lItemGenerico.pubDate = Convert.ToDateTime(pubDate, new CultureInfo("en-US"));
                            }
                            lLstItem.Add(lItemGenerico);
                        }
                        //in caso di eccezione non faccio nulla. passo al prossimo record
                        catch (Exception)
                        {

                        }
                        // The list is re-sorted by descending pubDate after each item, so rowNum
                        // keeps parse order rather than final position. Items without a date carry
                        // DateTime.MinValue and sort last.
                        if (lLstItem != null) lLstItem.Sort((x, y) => -x.pubDate.CompareTo(y.pubDate));

                    }

                    return lLstItem;
                }
            }
            catch (Exception e)
            {
                return null;
            }

        }


        public static List<T> getCustomRssFeedList<T>(string url) where T : new()
        {
            // Fills each T by reflection. Every public property whose name matches a child element
            // of the item, case-sensitively, is set from that element's text and converted by the
            // property's type. Any item whose conversion throws is skipped. Unlike getRssFeedList,
            // the list is not sorted. Returns null when the feed cannot be fetched or parsed.
            List<T> lLstItem = new List<T>();
            try
            {
                using (var client = new HttpClient())
                {
                    XElement root = XElement.Parse(client.GetStringAsync(url).Result);
                    IEnumerable<XElement> items = root.Element("channel").Elements("item");
                    foreach (XElement item in items)
                    {
                        try
                        {
                            T lItemGenerico = new T();

                            //creo oggetto base
                            foreach (var prop in lItemGenerico.GetType().GetProperties())
                            {
                                if (item.Element(prop.Name) != null)
                                {
                                    var propType = lItemGenerico.GetType().GetProperty(prop.Name);
                                    // DateTime values are parsed with en-US rules.
                                    if (propType.PropertyType == typeof(DateTime))
                                    {
                                        string pubDate = item.Element(prop.Name).Value + "";
                                        propType.SetValue(lItemGenerico, Convert.ToDateTime(pubDate, new CultureInfo("en-US")));
                                    }
                                    else if (propType.PropertyType == typeof(Int32) || propType.PropertyType == typeof(Int64) || propType.PropertyType == typeof(short))
                                    {
                                        // Integers go through Int64 and then ChangeType, so "42"
                                        // becomes 42L and then 42. A value outside the range of
                                        // short or int throws OverflowException and drops the
                                        // item.
                                        propType.SetValue(lItemGenerico, Convert.ChangeType(Convert.ToInt64(item.Element(prop.Name).Value), propType.PropertyType));
                                    }
                                    else if (propType.PropertyType == typeof(float) || propType.PropertyType == typeof(double))
                                    {
                                        // Parsed with the invariant culture, so "3.5" is 3.5
                                        // regardless of the device locale.
                                        propType.SetValue(lItemGenerico, Convert.ChangeType(Convert.ToDouble(item.Element(prop.Name).Value, CultureInfo.InvariantCulture), propType.PropertyType));
                                    }
                                    else
                                    {
                                        // Any other type gets the raw string; a non-string
                                        // property makes SetValue throw, and the item is skipped.
                                        propType.SetValue(lItemGenerico, item.Element(prop.Name).Value);
                                    }
                                }
                            }
                            lLstItem.Add(lItemGenerico);
                        }
                        //in caso di eccezione non faccio nulla. passo al prossimo record
                        catch (Exception)
                        {

                        }
                    }

                    return lLstItem;
                }
            }
            catch (Exception e)
            {
                return null;
            }

        }

    }
}
