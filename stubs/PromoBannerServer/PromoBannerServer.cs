// Stand-in for the promo-banner server that mobileIntegration.GetCrossPromotion asks. It serves
// banner_server.php on 127.0.0.1 at the port its starter gives: a product that was given a
// banner answers {"codigo":"1","id_banner":...,"titulo":...,"descripcion":...}, any other
// {"codigo":"0"}.
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class PromoBannerServer
{
	/// <summary>Banner by product id: its id, title and description.</summary>
	public Dictionary<string, string[]> banners = new Dictionary<string, string[]>();
	private HttpListener listener = new HttpListener();

	public PromoBannerServer(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Close();
	}

	private void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (HttpListenerException)
			{
				return;
			}
			catch (System.ObjectDisposedException)
			{
				return;
			}
			Dictionary<string, string> answer = new Dictionary<string, string> { { "codigo", "0" } };
			string[] banner;
			if (context.Request.Url.AbsolutePath == "/banner_server.php" && context.Request.QueryString["accion"] == "impresion"
				&& banners.TryGetValue(context.Request.QueryString["id_producto"] ?? string.Empty, out banner))
			{
				answer["codigo"] = "1";
				answer["id_banner"] = banner[0];
				answer["titulo"] = banner[1];
				answer["descripcion"] = banner[2];
			}
			byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
