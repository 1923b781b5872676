// Starts the sheet web service stand-in: dotnet run --project stubs/SheetService -- [folder] [prefix]
using System;
using System.Threading;

string folder = args.Length > 0 ? args[0] : "002_MissionSystem/src/Resources/Sheets";
string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8765/";
using var server = new SheetServer(folder, prefix);
Console.WriteLine($"Serving the worksheets of {folder} at {prefix}; Ctrl+C stops.");
Thread.Sleep(Timeout.Infinite);
