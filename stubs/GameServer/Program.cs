// Stand-in for the game server, as a console program: GameServer [port] (default 8931) on 127.0.0.1.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		/// <summary>
		/// Prints each command it answers. Each line read from standard input sets up the next answer:
		///   rate            adds a RateServerCommand
		///   error           answers the whole next batch with a requestError
		///   command JSON    adds the server command JSON (with its "Type")
		/// </summary>
		public static void Main(string[] args)
		{
			Server server = new Server();
			server.Out = Console.Out;
			server.Start(args.Length > 0 ? int.Parse(args[0]) : 8931);
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + server.Port + "/ (stdin: rate | error | command <json>)");

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line == "rate")
				{
					lock (server.NextServerCommands)
					{
						server.NextServerCommands.Add("{\"Type\":\"RateServerCommand\",\"prefabName\":\"RateDialog\",\"texts\":{\"title\":\"Enjoying the game?\",\"rate\":\"RATE\",\"cancel\":\"LATER\",\"never\":\"NEVER\"}}");
					}
					Console.WriteLine("next answer: + RateServerCommand");
				}
				else if (line == "error")
				{
					server.NextBatchError = "{\"code\":\"ServerError\",\"action\":0,\"category\":\"server\",\"message\":\"Batch error set from the console\",\"dialogMessage\":\"The server had a problem. Please try again.\"}";
					Console.WriteLine("next answer: batch error");
				}
				else if (line.StartsWith("command "))
				{
					string json = line.Substring("command ".Length).Trim();
					try
					{
						System.Text.Json.Nodes.JsonNode.Parse(json);
						lock (server.NextServerCommands)
						{
							server.NextServerCommands.Add(json);
						}
						Console.WriteLine("next answer: + " + json);
					}
					catch (Exception e)
					{
						Console.WriteLine("not JSON: " + e.Message);
					}
				}
				else if (line.Length > 0)
				{
					Console.WriteLine("unknown setting: " + line + " (rate | error | command <json>)");
				}
			}

			// Standard input closed (e.g. started in the background): keep answering until stopped.
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
