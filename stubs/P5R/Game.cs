// Stand-in for Persona 5 Royal's managed part: lays out the code image that p5r holds (signatures at
// the functions, the leas, the named tables, the platform global), puts each game function's original
// in the code table, builds the tasks and cameras, loads the mod through the Reloaded stand-in, then
// plays the frames and pad input read from standard input and prints what the game shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading;
using Reloaded.Hooks.ReloadedII.Interfaces;
using Reloaded.Mod.Loader;

unsafe class Game
{
    struct Task { public byte* Name; public nint Update; public byte* Work; public Task* Prev; public Task* Next; }
    struct Camera { public Matrix4x4 View; public float Fovy, Roll; }
    struct Pad { public uint Hold, Press; public short LX, LY, RX, RY; }
    struct Named { public byte* Name; public nint Exec; }

    // Each signature sits at its function, or at the lea that loads its global.
    static readonly Dictionary<string, string> Signatures = new()
    {
        ["TITLE_RES_PROC_LOOP"] = "48 89 5C 24 ?? 48 89 6C 24 ?? 56 57 41 55 41 56 41 57 48 83 EC 30 48 8B 59 ??",
        ["FUN_141475500"] = "48 89 5C 24 ?? 57 48 83 EC 60 8B 1A",
        ["EvtStateLoop"] = "48 89 5C 24 ?? 48 89 74 24 ?? 57 48 83 EC 20 48 8B 79 10",
        ["fldPCMoveUpdate"] = "40 53 48 83 EC 50 0F 29 74 24 ?? 48 8B 59 10 0F 28 F1",
        ["gfdCameraSetFovy"] = "F3 0F 11 89 ?? ?? 00 00 80 89 ?? ?? 00 00 01 C3",
        ["btl_camera_update"] = "48 8B C4 48 89 58 08 48 89 70 10 57 48 81 EC ?? ?? 00 00 0F 29 70 E8",
        ["EVENT_COMMAND_TYPES_HOOK"] = "48 8D 0D ?? ?? ?? ?? 48 63 C3 48 C1 E0 04 48 8B 04 08",
        ["GFD_PLATFORM_HOOK"] = "48 8D 05 ?? ?? ?? ?? 8B 50 04 85 D2 74 ??",
        ["FLD_PROC_TABLE"] = "48 8D 15 ?? ?? ?? ?? 48 63 C8 48 C1 E1 04 48 8B 4C 11 08",
    };
    static readonly string[] Commands = { "CameraMoveDirect", "CameraSetAsset", "CameraSetDirect", "CameraShake", "CameraSetField" };
    static readonly string[] Procs = { "whole", "save", "log", "camp" };
    static readonly string[] Panels = { "fldPanelMap", "dateDraw", "missionDraw", "btlPartyPanel", "fldRoadmap", "fldPanelTip" };
    static readonly string[] ButtonNames = { "toggle", "rise", "sink", "roll_left", "roll_right" };
    const float Delta = 1 / 30f;

    static byte* image, free;
    static readonly Dictionary<string, (nint Address, nint Original)> Functions = new();
    static Named* eventCommands, fieldProcs;
    static Pad* pad;
    static Task* titleTask, playerTask, eventTask;
    static Camera* fieldCamera, eventCamera, battleCamera;
    static nint* battle;
    static float fovy = 45, battleAngle;
    static int titleLoops, fun, script;
    static readonly int[] panelUpdates = new int[6];

    static void Main(string[] args)
    {
        image = (byte*)Convert.ToInt64(args[0], 16);
        free = image + 0x8000;
        var options = args.Skip(1).ToArray();
        var strip = Option(options, "--strip");

        var originals = new (string, nint)[]
        {
            ("TITLE_RES_PROC_LOOP", (nint)(delegate* unmanaged<byte*, ulong>)&TitleLoop),
            ("FUN_141475500", (nint)(delegate* unmanaged<nuint, nuint, nuint, nuint, nuint, nuint, nuint, nuint, nuint, void>)&Fun141475500),
            ("EvtStateLoop", (nint)(delegate* unmanaged<byte*, float, ulong>)&EvtStateLoop),
            ("fldPCMoveUpdate", (nint)(delegate* unmanaged<byte*, float, void>)&FldPCMoveUpdate),
            ("gfdCameraSetFovy", (nint)(delegate* unmanaged<byte*, float, void>)&GfdCameraSetFovy),
            ("btl_camera_update", (nint)(delegate* unmanaged<byte*, byte*, float, void>)&BtlCameraUpdate),
            (Commands[0], (nint)(delegate* unmanaged<byte*, byte>)&CameraMoveDirect),
            (Commands[1], (nint)(delegate* unmanaged<byte*, byte>)&CameraSetAsset),
            (Commands[2], (nint)(delegate* unmanaged<byte*, byte>)&CameraSetDirect),
            (Commands[3], (nint)(delegate* unmanaged<byte*, byte>)&CameraShake),
            (Commands[4], (nint)(delegate* unmanaged<byte*, byte>)&CameraSetField),
            (Procs[0], (nint)(delegate* unmanaged<byte*, byte>)&MenuOpen),
            (Procs[1], (nint)(delegate* unmanaged<byte*, byte>)&MenuOpen),
            (Procs[2], (nint)(delegate* unmanaged<byte*, byte>)&MenuOpen),
            (Procs[3], (nint)(delegate* unmanaged<byte*, byte>)&MenuOpen),
            (Panels[0], (nint)(delegate* unmanaged<Task*, float, ulong>)&FldPanelMap),
            (Panels[1], (nint)(delegate* unmanaged<Task*, float, ulong>)&DateDraw),
            (Panels[2], (nint)(delegate* unmanaged<Task*, float, ulong>)&MissionDraw),
            (Panels[3], (nint)(delegate* unmanaged<Task*, float, ulong>)&BtlPartyPanel),
            (Panels[4], (nint)(delegate* unmanaged<Task*, float, ulong>)&FldRoadmap),
            (Panels[5], (nint)(delegate* unmanaged<Task*, float, ulong>)&FldPanelTip),
        };
        var code = image + 0x100;
        foreach (var (name, original) in originals)
        {
            Functions[name] = ((nint)code, original);
            ReloadedHooks.Code[(nint)code] = original;
            if (name != strip && Signatures.TryGetValue(name, out var signature))
                Write(code, signature);
            code += 0x100;
        }

        eventCommands = Table(Commands, "EVENT_COMMAND_TYPES_HOOK", strip);
        fieldProcs = Table(Procs, "FLD_PROC_TABLE", strip);
        pad = (Pad*)Lea(Alloc(sizeof(Pad)), "GFD_PLATFORM_HOOK", strip);

        fieldCamera = (Camera*)Alloc(sizeof(Camera));
        eventCamera = (Camera*)Alloc(sizeof(Camera));
        battleCamera = (Camera*)Alloc(sizeof(Camera));
        *fieldCamera = new Camera { View = LookAt(new Vector3(0, 2, 5), Vector3.Zero), Fovy = fovy };
        *eventCamera = new Camera { View = LookAt(new Vector3(0, 1, 8), Vector3.Zero), Fovy = fovy };
        *battleCamera = new Camera { View = LookAt(new Vector3(0, 3, 10), Vector3.Zero), Fovy = fovy };
        battle = (nint*)Alloc(16);
        battle[1] = (nint)battleCamera;
        titleTask = NewTask("TITLE_RES_PROC", 0, null);
        playerTask = NewTask("fldPC", 0, Alloc(sizeof(Vector3)));
        eventTask = NewTask("EVT_STATE", 0, Alloc(8));
        *(Camera**)eventTask->Work = eventCamera;
        var last = titleTask;
        foreach (var name in Panels)
        {
            var task = NewTask(name, Functions[name].Address, null);
            task->Prev = last;
            last = last->Next = task;
        }

        new Loader(AppContext.BaseDirectory, Option(options, "--without") ?? "").Load();
        Console.WriteLine("hooked: " + string.Join(" ", Functions.Where(f => ReloadedHooks.Code[f.Value.Address] != f.Value.Original).Select(f => f.Key)));

        for (string? line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
                Command(words);
        }
    }

    static string? Option(string[] options, string name)
    {
        int i = Array.IndexOf(options, name);
        return i >= 0 && i + 1 < options.Length ? options[i + 1] : null;
    }

    static byte* Alloc(int size)
    {
        var p = free;
        free += (size + 15) & ~15;
        return p;
    }

    static byte* String(string s)
    {
        var p = Alloc(s.Length + 1);
        foreach (var (c, i) in s.Select((c, i) => (c, i)))
            p[i] = (byte)c;
        return p;
    }

    static void Write(byte* at, string signature)
    {
        foreach (var b in signature.Split(' '))
            *at++ = b == "??" ? (byte)0x90 : byte.Parse(b, NumberStyles.HexNumber);
    }

    // A lea that loads the global, with the rest of its signature after it.
    static byte* Lea(byte* global, string name, string? strip)
    {
        if (name != strip)
        {
            var at = Alloc(32);
            Write(at, Signatures[name]);
            *(int*)(at + 3) = (int)(global - (at + 7));
        }
        return global;
    }

    static Named* Table(string[] names, string signature, string? strip)
    {
        var table = (Named*)Lea(Alloc(sizeof(Named) * (names.Length + 1)), signature, strip);
        for (int i = 0; i < names.Length; i++)
            table[i] = new Named { Name = String(names[i]), Exec = Functions[names[i]].Address };
        return table;
    }

    static Task* NewTask(string name, nint update, byte* work)
    {
        var task = (Task*)Alloc(sizeof(Task));
        *task = new Task { Name = String(name), Update = update, Work = work };
        return task;
    }

    static nint At(string function) => ReloadedHooks.Code[Functions[function].Address];

    static byte Exec(Named* table, string name, byte* work)
    {
        for (; table->Name != null; table++)
            if (Marshal.PtrToStringUTF8((nint)table->Name) == name)
                return ((delegate* unmanaged<byte*, byte>)ReloadedHooks.Code[table->Exec])(work);
        Console.WriteLine($"no {name} in the table");
        return 0;
    }

    static uint Buttons(IEnumerable<string> names) =>
        names.Aggregate(0u, (bits, name) => bits | (name == "none" ? 0 : 1u << Array.IndexOf(ButtonNames, name)));

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "title" or "field" or "event" or "battle":
                for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--)
                    Frame(words[0]);
                break;
            case "press": pad->Press = Buttons(words.Skip(1)); break;
            case "hold": pad->Hold = Buttons(words.Skip(1)); break;
            case "stick":
                var axes = words.Skip(1).Select(short.Parse).ToArray();
                (pad->LX, pad->LY, pad->RX, pad->RY) = (axes[0], axes[1], axes[2], axes[3]);
                break;
            case "menu":
                Console.WriteLine($"menu {words[1]} " + (Exec(fieldProcs, words[1], null) != 0 ? "opened" : "refused"));
                break;
            case "evtcmd": Exec(eventCommands, words[1], eventTask->Work); break;
            case "fovy": fovy = float.Parse(words[1], CultureInfo.InvariantCulture); break;
            case "config":
                // The launcher's editor saves the file again; the mod hears of it a moment later.
                var file = Path.Combine(AppContext.BaseDirectory, "User", "p5rpc.freecam", "Config.json");
                if (words.Length > 1 && words[1] == "held")
                {
                    // An editor that keeps the file open for writing while the mod hears of its change.
                    var text = File.ReadAllBytes(file);
                    using var editor = new FileStream(file, FileMode.Open, FileAccess.Write, FileShare.None);
                    editor.Write(text);
                    editor.Flush();
                    Thread.Sleep(500);
                }
                else
                    File.WriteAllText(file, File.ReadAllText(file));
                Thread.Sleep(500);
                break;
            case "show": Show(); break;
            default: Console.WriteLine($"unknown command {words[0]}"); break;
        }
    }

    static void Frame(string mode)
    {
        switch (mode)
        {
            case "title":
                ((delegate* unmanaged<byte*, ulong>)At("TITLE_RES_PROC_LOOP"))((byte*)titleTask);
                break;
            case "field":
                ((delegate* unmanaged<byte*, float, void>)At("fldPCMoveUpdate"))((byte*)playerTask, Delta);
                ((delegate* unmanaged<nuint, nuint, nuint, nuint, nuint, nuint, nuint, nuint, nuint, void>)At("FUN_141475500"))(1, 2, 3, 4, 5, 6, 7, 8, 9);
                var player = *(Vector3*)playerTask->Work;
                fieldCamera->View = LookAt(player + new Vector3(0, 2, 5), player);
                ((delegate* unmanaged<byte*, float, void>)At("gfdCameraSetFovy"))((byte*)fieldCamera, fovy);
                break;
            case "event":
                ((delegate* unmanaged<byte*, float, ulong>)At("EvtStateLoop"))((byte*)eventTask, Delta);
                break;
            case "battle":
                ((delegate* unmanaged<byte*, byte*, float, void>)At("btl_camera_update"))((byte*)battle, null, Delta);
                break;
        }
        var names = new List<string>();
        for (var task = titleTask; task != null; task = task->Next)
        {
            names.Add(Marshal.PtrToStringUTF8((nint)task->Name)!);
            if (task->Update != 0)
                ((delegate* unmanaged<Task*, float, ulong>)ReloadedHooks.Code.GetValueOrDefault(task->Update, task->Update))(task, Delta);
        }
        pad->Press = 0;
        Console.WriteLine("tasks: " + string.Join(", ", names));
    }

    static Matrix4x4 LookAt(Vector3 eye, Vector3 target) => Matrix4x4.Transpose(Matrix4x4.CreateLookAt(eye, target, Vector3.UnitY));

    static string F(float v) => (MathF.Round(v, 2) + 0f).ToString("0.00", CultureInfo.InvariantCulture);

    static string F(Vector3 v) => $"({F(v.X)}, {F(v.Y)}, {F(v.Z)})";

    static void Show()
    {
        ShowCamera("field", fieldCamera);
        ShowCamera("event", eventCamera);
        ShowCamera("battle", battleCamera);
        Console.WriteLine($"player: {F(*(Vector3*)playerTask->Work)}");
        Console.WriteLine("panels: " + string.Join(", ", Panels.Select((p, i) => $"{p} {panelUpdates[i]}")));
        Console.WriteLine($"counters: title {titleLoops}, FUN_141475500 {fun}, event script {script}");
    }

    static void ShowCamera(string name, Camera* camera)
    {
        Matrix4x4.Invert(Matrix4x4.Transpose(camera->View), out var world);
        Console.WriteLine($"{name} camera: eye {F(world.Translation)} fovy {F(camera->Fovy)} roll {F(camera->Roll)}");
    }

    // The game's originals.
    [UnmanagedCallersOnly]
    static ulong TitleLoop(byte* task)
    {
        titleLoops++;
        return 0;
    }


    [UnmanagedCallersOnly] static void Fun141475500(nuint a, nuint b, nuint c, nuint d, nuint e, nuint f, nuint g, nuint h, nuint i) => fun++;
    [UnmanagedCallersOnly] static ulong EvtStateLoop(byte* task, float delta) => Exec(eventCommands, "CameraMoveDirect", ((Task*)task)->Work);

    [UnmanagedCallersOnly]
    static void FldPCMoveUpdate(byte* task, float delta)
    {
        var position = (Vector3*)((Task*)task)->Work;
        *position += new Vector3(pad->LX, 0, -pad->LY) / 32767f * 0.1f;
    }

    [UnmanagedCallersOnly] static void GfdCameraSetFovy(byte* camera, float fovy) => ((Camera*)camera)->Fovy = fovy;

    [UnmanagedCallersOnly]
    static void BtlCameraUpdate(byte* self, byte* pkg, float delta)
    {
        battleAngle += 0.1f;
        (*(Camera**)(self + 8))->View = LookAt(new Vector3(10 * MathF.Sin(battleAngle), 3, 10 * MathF.Cos(battleAngle)), Vector3.Zero);
    }

    // The event camera commands: each moves the event camera a step along the script.
    static byte Script(byte* work, int command)
    {
        script++;
        (*(Camera**)work)->View = LookAt(new Vector3(command, 1 + script * 0.1f, 8), Vector3.Zero);
        return 1;
    }

    [UnmanagedCallersOnly] static byte CameraMoveDirect(byte* work) => Script(work, 0);
    [UnmanagedCallersOnly] static byte CameraSetAsset(byte* work) => Script(work, 1);
    [UnmanagedCallersOnly] static byte CameraSetDirect(byte* work) => Script(work, 2);
    [UnmanagedCallersOnly] static byte CameraShake(byte* work) => Script(work, 3);
    [UnmanagedCallersOnly] static byte CameraSetField(byte* work) => Script(work, 4);

    [UnmanagedCallersOnly] static byte MenuOpen(byte* fldmain) => 1;

    static ulong Panel(int i)
    {
        panelUpdates[i]++;
        return 0;
    }

    [UnmanagedCallersOnly] static ulong FldPanelMap(Task* task, float delta) => Panel(0);
    [UnmanagedCallersOnly] static ulong DateDraw(Task* task, float delta) => Panel(1);
    [UnmanagedCallersOnly] static ulong MissionDraw(Task* task, float delta) => Panel(2);
    [UnmanagedCallersOnly] static ulong BtlPartyPanel(Task* task, float delta) => Panel(3);
    [UnmanagedCallersOnly] static ulong FldRoadmap(Task* task, float delta) => Panel(4);
    [UnmanagedCallersOnly] static ulong FldPanelTip(Task* task, float delta) => Panel(5);
}
