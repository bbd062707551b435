// Stand-in for Reloaded.Memory.Sigscan and Reloaded's startup scanner: a "??"-wildcard byte search
// over memory, and a queue of scans of the main module's readable mappings (from /proc/self/maps).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Reloaded.Memory.Sigscan;
using Reloaded.Memory.Sigscan.Definitions.Structs;

namespace Reloaded.Memory.Sigscan.Definitions.Structs
{
    public readonly struct PatternScanResult(int offset)
    {
        public int Offset { get; } = offset;
        public bool Found => Offset != -1;
    }
}

namespace Reloaded.Memory.Sigscan
{
    public unsafe class Scanner(byte* start, int length)
    {
        public PatternScanResult FindPattern(string pattern)
        {
            var bytes = pattern.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Select(b => b == "??" ? -1 : int.Parse(b, NumberStyles.HexNumber)).ToArray();
            for (int i = 0; i + bytes.Length <= length; i++)
            {
                int j = 0;
                while (j < bytes.Length && (bytes[j] == -1 || start[i + j] == bytes[j]))
                    j++;
                if (j == bytes.Length)
                    return new PatternScanResult(i);
            }
            return new PatternScanResult(-1);
        }
    }
}

namespace Reloaded.Memory.SigScan.ReloadedII.Interfaces
{
    public interface IStartupScanner
    {
        void AddMainModuleScan(string pattern, Action<PatternScanResult> action);
    }

    public class StartupScanner : IStartupScanner
    {
        private readonly List<(string Pattern, Action<PatternScanResult> Action)> _scans = new();

        public void AddMainModuleScan(string pattern, Action<PatternScanResult> action) => _scans.Add((pattern, action));

        /// <summary>Runs the queued scans; offsets are from the main module's base.</summary>
        public unsafe void Run()
        {
            long baseAddress = Process.GetCurrentProcess().MainModule!.BaseAddress;
            var maps = File.ReadAllLines("/proc/self/maps").Select(l => l.Split(' ', 6, StringSplitOptions.RemoveEmptyEntries)).ToList();
            var path = maps.First(m => long.Parse(m[0].Split('-')[0], NumberStyles.HexNumber) == baseAddress)[5];
            var regions = maps.Where(m => m.Length == 6 && m[5] == path && m[1][0] == 'r')
                .Select(m => m[0].Split('-').Select(a => long.Parse(a, NumberStyles.HexNumber)).ToArray()).ToList();
            foreach (var (pattern, action) in _scans)
            {
                var result = new PatternScanResult(-1);
                foreach (var r in regions)
                {
                    var found = new Scanner((byte*)r[0], (int)(r[1] - r[0])).FindPattern(pattern);
                    if (found.Found)
                    {
                        result = new PatternScanResult((int)(r[0] + found.Offset - baseAddress));
                        break;
                    }
                }
                action(result);
            }
        }
    }
}
