// Replacement of the HTTP helper that the game's scripts call, written from its caller: a plain
// GET through HttpClient.
using System.Net.Http;

public class HTTPRequest
{
	private static readonly HttpClient client = new HttpClient();

	/// <summary>
	/// Returns the body of a GET of url; a failed request or a status other than success throws.
	/// </summary>
	public static string getResponse(string url)
	{
		HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
		response.EnsureSuccessStatusCode();
		return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
	}
}
