// Stand-in for the high-score web site that WebController's URLs point at: a small HTTP program on
// 127.0.0.1. It keeps the posted scores in a data file and answers the score list, the developers'
// message and the version text.
//   POST /submit             form playerName, email, highScore, zipCode; 200 "OK" once stored
//   POST /scores (or GET)    optional form withinTime (year, month, day: the last year, month or
//                            day), zipCode, numRecords; one "NAME - SCORE" line per score, best
//                            first, each ending in "\n"
//   GET  /message            the developers' message
//   GET  /flashVersion.txt   the version text
// Settings (environment variables): SCORE_PORT (8085), SCORE_DATA (scores.txt), SCORE_MESSAGE and
// SCORE_VERSION; without those two, message.txt and flashVersion.txt next to the data file are read
// at each request, and with neither the answer is 404.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace ScoreServer
{
    public static class Program
    {
        static string dataFile;

        public static void Main(string[] args)
        {
            string port = Environment.GetEnvironmentVariable("SCORE_PORT") ?? "8085";
            dataFile = Path.GetFullPath(Environment.GetEnvironmentVariable("SCORE_DATA") ?? "scores.txt");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("score server on http://127.0.0.1:" + port + "/, data file " + dataFile);
            while (true)
            {
                Handle(listener.GetContext());
            }
        }

        static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            Dictionary<string, string> form = ReadForm(request);
            string body;
            int status;
            switch (request.Url.AbsolutePath)
            {
                case "/submit": status = Submit(form, out body); break;
                case "/scores": status = List(form, out body); break;
                case "/message": status = Text("SCORE_MESSAGE", "message.txt", out body); break;
                case "/flashVersion.txt": status = Text("SCORE_VERSION", "flashVersion.txt", out body); break;
                default: status = 404; body = "not found\n"; break;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            string fields = string.Join(" ", form.Select(f => f.Key + "=" + f.Value));
            string result = status == 200 && request.Url.AbsolutePath == "/scores"
                ? body.Count(c => c == '\n') + " scores"
                : body.Replace("\n", " ").Trim();
            Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + (fields == "" ? "" : " " + fields) + " -> " + status + " " + result);
        }

        /// <summary>The url-encoded form in the request body (empty for a GET).</summary>
        static Dictionary<string, string> ReadForm(HttpListenerRequest request)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string text;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        static string Field(Dictionary<string, string> form, string name)
        {
            string value;
            return form.TryGetValue(name, out value) ? value.Trim() : "";
        }

        /// <summary>Appends one line "time TAB score TAB zipCode TAB email TAB playerName" to the
        /// data file; the time is UTC in round-trip form.</summary>
        static int Submit(Dictionary<string, string> form, out string body)
        {
            double value;
            string score = Field(form, "highScore");
            if (!form.ContainsKey("playerName") || !double.TryParse(score, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                body = "playerName and a numeric highScore are needed\n";
                return 400;
            }
            string[] row = { DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture), score,
                Field(form, "zipCode"), Field(form, "email"), Field(form, "playerName") };
            File.AppendAllText(dataFile, string.Join("\t", row.Select(s => s.Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' '))) + "\n");
            body = "OK\n";
            return 200;
        }

        static int List(Dictionary<string, string> form, out string body)
        {
            DateTime from = DateTime.MinValue;
            switch (Field(form, "withinTime"))
            {
                case "": break;
                case "year": from = DateTime.UtcNow.AddYears(-1); break;
                case "month": from = DateTime.UtcNow.AddMonths(-1); break;
                case "day": from = DateTime.UtcNow.AddDays(-1); break;
                default: body = "withinTime must be year, month or day\n"; return 400;
            }
            int count = -1;
            string number = Field(form, "numRecords");
            if (number != "" && !int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out count))
            {
                body = "numRecords must be a whole number\n";
                return 400;
            }
            string zipCode = Field(form, "zipCode");
            IEnumerable<string[]> rows = (File.Exists(dataFile) ? File.ReadAllLines(dataFile) : new string[0])
                .Select(line => line.Split('\t'))
                .Where(row => row.Length == 5)
                .Where(row => DateTime.Parse(row[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind) >= from)
                .Where(row => zipCode == "" || row[2] == zipCode)
                .OrderByDescending(row => double.Parse(row[1], NumberStyles.Float, CultureInfo.InvariantCulture));
            if (count >= 0)
                rows = rows.Take(count);
            StringBuilder b = new StringBuilder();
            foreach (string[] row in rows)
            {
                b.Append(row[4]).Append(" - ").Append(row[1]).Append('\n');
            }
            body = b.ToString();
            return 200;
        }

        /// <summary>The setting's text, or else the file's next to the data file, without surrounding
        /// blank space; 404 when neither is there.</summary>
        static int Text(string variable, string fileName, out string body)
        {
            string path = Path.Combine(Path.GetDirectoryName(dataFile), fileName);
            body = Environment.GetEnvironmentVariable(variable) ?? (File.Exists(path) ? File.ReadAllText(path) : null);
            if (body == null)
            {
                body = "neither " + variable + " nor " + path + " is set\n";
                return 404;
            }
            body = body.Trim();
            return 200;
        }
    }
}
