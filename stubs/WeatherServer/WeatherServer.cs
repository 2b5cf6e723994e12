// Stands in for the OpenWeatherMap current-weather endpoint: GET /data/2.5/weather?lat=&lon=
// answers the condition ids of the nearest place in a table file (name latitude longitude ids).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class WeatherServer {

	// Serves on http://127.0.0.1:port/ on a background task until the returned listener is stopped.
	public static HttpListener Start(int port, string tableFile) {
		List<(double lat, double lon, string ids)> places = File.ReadAllLines(tableFile).Select(line => line.Trim())
			.Where(line => line != "" && !line.StartsWith("#"))
			.Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
			.Select(f => (double.Parse(f[1], CultureInfo.InvariantCulture), double.Parse(f[2], CultureInfo.InvariantCulture), f[3])).ToList();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Task.Run(() => {
			while (listener.IsListening) {
				try { Answer(listener.GetContext(), places); } catch (Exception) { }
			}
		});
		return listener;
	}

	static void Answer(HttpListenerContext context, List<(double lat, double lon, string ids)> places) {
		int status = 200;
		string body;
		double lat, lon;
		// The appid key is ignored here; the public OpenWeatherMap endpoint answers 401 without a
		// valid one.
		if (context.Request.Url.AbsolutePath != "/data/2.5/weather") {
			status = 404;
			body = "{\"cod\":404,\"message\":\"not found\"}";
		} else if (!IsNumber(context.Request.QueryString["lat"], out lat) || !IsNumber(context.Request.QueryString["lon"], out lon)) {
			status = 400;
			body = "{\"cod\":400,\"message\":\"lat and lon must be numbers\"}";
		} else {
			var place = places.OrderBy(p => (p.lat - lat) * (p.lat - lat) + (p.lon - lon) * (p.lon - lon)).First();
			// Each entry holds only an id, while the public service adds main, description, icon
			// and further fields.
			body = "{\"weather\":[" + string.Join(",", place.ids.Split(',').Select(id => "{\"id\":" + id + "}")) + "]}";
		}
		context.Response.StatusCode = status;
		context.Response.ContentType = "application/json";
		context.Response.Close(Encoding.UTF8.GetBytes(body), false);
	}

	static bool IsNumber(string text, out double value) {
		return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && double.IsFinite(value);
	}

	// args[0] port, args[1] optional table file (default places.txt beside the program).
	static void Main(string[] args) {
		int port = int.Parse(args[0]);
		Start(port, args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "places.txt"));
		Console.WriteLine("Weather stand-in listening on http://127.0.0.1:" + port + "/data/2.5/weather");
		Thread.Sleep(Timeout.Infinite);
	}
}
