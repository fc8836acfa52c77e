using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// The link to the game server at NetModule.ServerIP:ServerPort. Each request is one line of JSON,
/// {"call": name, "session": key, "req": request}, answered by one line holding the response
/// object. Calls block until the answer is read; a server that cannot be reached gives null.
/// </summary>
public class NetConnection
{
	const int TimeoutMs = 10000;

	/// <summary>
	/// The key that General_Login_Hive returned; sent with every request after it.
	/// </summary>
	public string Session = string.Empty;

	public T Request<T>(string call, object req) where T : class
	{
		JObject message = new JObject();
		message["call"] = call;
		message["session"] = Session;
		message["req"] = (req != null) ? JObject.FromObject(req) : new JObject();
		try
		{
			using (TcpClient client = new TcpClient())
			{
				if (!client.ConnectAsync(NetModule.ServerIP, NetModule.ServerPort).Wait(TimeoutMs))
				{
					return null;
				}
				client.ReceiveTimeout = TimeoutMs;
				client.SendTimeout = TimeoutMs;
				NetworkStream stream = client.GetStream();
				byte[] line = new UTF8Encoding(false).GetBytes(message.ToString(Formatting.None) + "\n");
				stream.Write(line, 0, line.Length);
				string answer = new StreamReader(stream, Encoding.UTF8).ReadLine();
				return (answer != null) ? JsonConvert.DeserializeObject<T>(answer) : null;
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("NetModule." + call + ": " + e.Message);
			return null;
		}
	}

	/// <summary>
	/// True once the account has signed in again elsewhere, so this session no longer holds it.
	/// </summary>
	public bool fn_GetDualLogin()
	{
		masquerade_netmodule.ResBase res = Request<masquerade_netmodule.ResBase>("NET_GetDualLogin", null);
		return res != null && res.mResult != 0;
	}
}
