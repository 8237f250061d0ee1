// Stands in for the remote API hosts when run alone: `dotnet run --project stubs/SeaDataServer [port]`.
using SeaData;

using var server = SeaDataServer.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
Console.WriteLine(server.BaseUrl);
Console.WriteLine($"SimoBaseUrl={server.SimoBaseUrl} CMABaseUrl={server.CmaBaseUrl} AemetBaseUrl={server.AemetBaseUrl}");
var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) => { e.Cancel = true; stop.Set(); };
stop.Wait();
