/*
 * Drives the stubbed site end to end over HTTP. Site is shared by all SiteTests through xUnit's
 * class fixture. It starts the server script on a free loopback port, waits until Default.aspx
 * answers, and kills the process when the tests end. PostBack replays a page's hidden form state
 * together with chosen fields and an optional file, so a test can press a button as a browser
 * would. The tests cover the picker markup, the popup's upload, cancel and rejection paths, and
 * saving a required and an optional picture column.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ImageField.Tests
{
    // The site started by the README's start command on a free port.
    public class Site : IDisposable
    {
        /// <summary>
        /// One client serves every request, including the raw download of the stored picture.
        /// </summary>
        public readonly HttpClient Client = new HttpClient();
        public readonly string Url;
        /// <summary>
        /// Four levels up from the test binaries' folder. The start script and the out folder the
        /// site writes into are found here.
        /// </summary>
        public readonly string Stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs");
        private readonly Process server;

        public Site()
        {
            // Binding port 0 lets the OS pick a free port, and the listener is stopped at once so
            // the server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port;
            server = Process.Start("bash", Path.Combine(Stubs, "start") + " " + port);
            // Polls Default.aspx up to 180 times, one second apart. Wait wraps a refused
            // connection or an error status in AggregateException, which here only means try
            // again. The Sleep sits in the loop's increment, so a success returns without waiting.
            for (var tries = 0; tries < 180; tries++, Thread.Sleep(1000))
                try
                {
                    Client.GetStringAsync(Url + "/Default.aspx").Wait();
                    return;
                }
                catch (AggregateException)
                {
                }
        }

        public string Get(string path)
        {
            // Result blocks the test thread, and an HTTP error status surfaces as an
            // AggregateException that fails the test.
            return Client.GetStringAsync(Url + path).Result;
        }

        // Posts the page's form back as a browser would: its hidden fields, then the fields given as name, value pairs, and the file.
        public string PostBack(string path, byte[] file, params string[] fields)
        {
            var form = new MultipartFormDataContent();
            // Copying the hidden inputs carries the page's state and the columns' hidden path
            // fields into the post.
            foreach (Match input in Regex.Matches(Get(path), "<input type=\"hidden\"[^>]*"))
            {
                var name = Regex.Match(input.Value, "name=\"([^\"]*)\"").Groups[1].Value;
                // A hidden field also named in fields is left out, so the given value is the only
                // one posted. The lookup scans names and values alike.
                if (Array.IndexOf(fields, name) < 0)
                    form.Add(new StringContent(WebUtility.HtmlDecode(Regex.Match(input.Value, "value=\"([^\"]*)\"").Groups[1].Value)), name);
            }
            // fields holds name, value pairs, so its length must be even, or fields[i + 1] reads
            // past the end and throws.
            for (var i = 0; i < fields.Length; i += 2)
                form.Add(new StringContent(fields[i + 1]), fields[i]);
            if (file != null)
                form.Add(new ByteArrayContent(file), "uploader", "picture.png");
            return Client.PostAsync(Url + path, form).Result.Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            // Kills the server by its process id and waits for the kill command to finish.
            Process.Start("kill", server.Id.ToString()).WaitForExit();
        }
    }

    public class SiteTests : IClassFixture<Site>
    {
        /// <summary>
        /// GUID and path name the element ids that the popup's reply script writes into, which is
        /// why the upload test looks for 'image' and 'hidden'.
        /// </summary>
        private const string Popup = "/_layouts/ChoosePicture.aspx?GUID=image&path=hidden";
        /// <summary>
        /// The values the form shows for a column with no picture, in the shape Shown returns.
        /// </summary>
        private const string Placeholder = "_layouts/images/nopic.png 128px 128px";
        private readonly Site site;

        public SiteTests(Site site)
        {
            this.site = site;
        }

        private static byte[] Picture(int width, int height)
        {
            using (var bitmap = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        // The columns' hidden fields (id, GUID and name), in the form's order: the required one, then the optional one.
        private static Match[] Columns(string page)
        {
            // A hidden path field's id ends in hfPath followed by the column's 36-character GUID.
            // The assertion pins the form to exactly two columns.
            var matches = Regex.Matches(page, "id=\"(?<id>[^\"]*hfPath(?<guid>[0-9a-f-]{36}))\" name=\"(?<name>[^\"]*)\"");
            Assert.Equal(2, matches.Count);
            return new[] { matches[0], matches[1] };
        }

        // The picture, width and height the form shows for a column.
        private static string Shown(string page, string column)
        {
            // Format N drops the hyphens, giving the 32 hex digits that end the script's path,
            // width and height variable names. Without a match the result is two spaces, which
            // matches no expected value.
            var id = Guid.Parse(column).ToString("N");
            var match = Regex.Match(page, "var path" + id + " = '([^']*)';\\s*var width" + id + " = '([^']*)';\\s*var height" + id + " = '([^']*)'");
            return match.Groups[1].Value + " " + match.Groups[2].Value + " " + match.Groups[3].Value;
        }

        [Fact]
        public void FormShowsAPickerPerColumn()
        {
            var page = site.Get("/Default.aspx");
            foreach (var column in Columns(page))
                Assert.Contains("onclick='javascript:window.open(\"" + site.Url + "/_layouts/ChoosePicture.aspx?GUID=" + column.Groups["guid"] + "&path=" + column.Groups["id"] + "\"", page);
            // Expects the Portuguese button labels once per column.
            Assert.Equal(2, Regex.Matches(page, ">Escolher Imagem</span>").Count);
            Assert.Equal(2, Regex.Matches(page, ">Excluir Imagem</span>").Count);
            Assert.Equal(Placeholder, Shown(page, Columns(page)[1].Groups["guid"].Value));
        }

        [Fact]
        public async Task ChoosePictureStoresTheUploadAndHandsItBackFitted()
        {
            var picture = Picture(400, 100);
            // A 400 by 100 picture must come back shown at 200 by 50, the miniature that fits into
            // 200 keeping the 4:1 ratio.
            var reply = site.PostBack(Popup, picture, "btnUpload", "OK");
            var url = Regex.Match(reply, "getElementById\\('image'\\).src = '([^']*)'").Groups[1].Value;
            Assert.StartsWith(site.Url + "/Image Picker Picture List/", url);
            Assert.Contains("style.width = '200px';", reply);
            Assert.Contains("style.height = '50px';", reply);
            Assert.Contains("getElementById('hidden').value = '" + url + "'", reply);
            Assert.Contains("window.close();", reply);
            // The stored file must be served at the returned URL byte for byte.
            Assert.Equal(picture, await site.Client.GetByteArrayAsync(url));

            // Pressing upload with no file must write no script back.
            Assert.DoesNotContain("<script", site.PostBack(Popup, null, "btnUpload", "OK"));

            var folder = Path.Combine(site.Stubs, "out", "Image Picker Picture List");
            var stored = Directory.GetFiles(folder).Length;
            // Bytes that are not an image must leave the library folder's file count unchanged.
            site.PostBack(Popup, Encoding.ASCII.GetBytes("not a picture"), "btnUpload", "OK");
            Assert.Equal(stored, Directory.GetFiles(folder).Length);
        }

        [Fact]
        public void CancelClosesThePopup()
        {
            var reply = site.PostBack(Popup, null, "btnCancel", "Cancelar");
            // Cancel's reply must begin with the script that closes the popup.
            Assert.StartsWith("<script language='javascript'>window.close();</script>", reply);
        }

        [Fact]
        public void SaveKeepsThePictureAndRefusesAnEmptyRequiredColumn()
        {
            var reply = site.PostBack(Popup, Picture(400, 100), "btnUpload", "OK");
            var url = Regex.Match(reply, "getElementById\\('hidden'\\).value = '([^']*)'").Groups[1].Value;
            var columns = Columns(site.Get("/Default.aspx"));
            // Saves with the uploaded URL in the required column and an empty optional column. The
            // required column then shows the picture at its fitted size, and the optional one
            // shows the placeholder.
            var saved = site.PostBack("/Default.aspx", null, columns[0].Groups["name"].Value, url, columns[1].Groups["name"].Value, "", "btnSave", "Salvar");
            Assert.Equal(url + " 200px 50px", Shown(saved, columns[0].Groups["guid"].Value));
            Assert.Equal(Placeholder, Shown(saved, columns[1].Groups["guid"].Value));

            // Posting an empty required column must bring back the Portuguese validation message.
            var refused = site.PostBack("/Default.aspx", null, columns[0].Groups["name"].Value, "", "btnSave", "Salvar");
            Assert.Contains("O campo não pode ser vazio!", refused);
        }
    }
}
