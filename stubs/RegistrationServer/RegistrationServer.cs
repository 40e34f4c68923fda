// Stand-in for the publisher's registration server. Registering a book is a licence check, so
// this stand-in refuses every request: each answer's State is RegistrationState.InvalidKey.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using IxvaLin.Core.Registration;

public static class RegistrationServer
{
	public static void Main(string[] args)
	{
		Start(int.Parse(args[0]));
		Console.WriteLine("Registration server stand-in on http://127.0.0.1:" + args[0] + "/ (refuses every key)");
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Listens on 127.0.0.1 at that port and answers every request with a refusal.</summary>
	public static HttpListener Start(int port)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() =>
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
				catch (ObjectDisposedException)
				{
					return;
				}
				using (StreamReader body = new StreamReader(context.Request.InputStream))
				{
					Console.WriteLine("registration request " + context.Request.HttpMethod + " " + WebUtility.UrlDecode(body.ReadToEnd()));
				}
				byte[] answer = Encoding.UTF8.GetBytes("{\"State\":\"" + RegistrationState.InvalidKey + "\",\"Total\":\"0\",\"Registered\":\"0\"}");
				context.Response.ContentType = "application/json";
				context.Response.OutputStream.Write(answer, 0, answer.Length);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		return listener;
	}
}
