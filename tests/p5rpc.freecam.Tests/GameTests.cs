using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace p5rpc.freecam.Tests;

/// <summary>
/// Each test starts the game stand-in with the mod, types commands (";" between lines) and reads what it prints.
/// One class, so that the games' shared Config.json is never written by two at once.
/// </summary>
public class GameTests
{
    private static string Run(string commands, string arguments = "")
    {
        // The game is built next to the tests under stubs/P5R, so its folder is this assembly's
        // folder with that one path part swapped.
        var folder = AppContext.BaseDirectory.Replace(Path.Combine("tests", "p5rpc.freecam.Tests"), Path.Combine("stubs", "P5R"));
        var start = new ProcessStartInfo(Path.Combine(folder, "p5r"), arguments)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var game = Process.Start(start)!;
        // Closing standard input after the last line ends the game's ReadLine loop, so the process
        // exits once the whole script has run.
        game.StandardInput.Write(string.Join("\n", commands.Split(';').Select(c => c.Trim())) + "\n");
        game.StandardInput.Close();
        // Standard error is read in the background while standard output is read to its end, so
        // neither pipe can fill up and stall the game while the other one is being waited on.
        var errors = game.StandardError.ReadToEndAsync();
        var output = game.StandardOutput.ReadToEnd();
        Assert.True(game.WaitForExit(60_000));
        return output + errors.Result;
    }

    /// <summary>The output of each `show`, in order.</summary>
    private static string[] Shows(string output) => output.Split("field camera:").Skip(1).ToArray();

    [Fact]
    public void Start_HooksEveryScan()
    {
        var output = Run("");

        // The hooked line lists each function whose code entry no longer holds the game's
        // original, in code-table order, so all fifteen scans were found and replaced.
        Assert.Contains("hooked: TITLE_RES_PROC_LOOP FUN_141475500 EvtStateLoop fldPCMoveUpdate gfdCameraSetFovy btl_camera_update " +
            "CameraMoveDirect CameraSetAsset CameraSetDirect CameraShake CameraSetField whole save log camp\n", output);
        Assert.DoesNotContain("Couldn't", output);
    }

    [Fact]
    public void Start_ReportsAMissingScannerAndAMissingSignature()
    {
        var withoutScanner = Run("", "--without scanner");
        Assert.Contains("Could not get controller for \"Reloaded Startup Scanner\"", withoutScanner);
        // With no scanner, nothing is hooked, so nothing follows "hooked:".
        Assert.Contains("hooked: \n", withoutScanner);

        var stripped = Run("", "--strip FLD_PROC_TABLE");
        Assert.Contains("Couldn't find location for FLD_PROC_TABLE, stuff will break :(", stripped);
        // The line ending at CameraSetField shows that the four menu procs stay unhooked when
        // their table's lea is missing, while the other scans still succeed.
        Assert.Contains("CameraSetField\n", stripped);
    }

    [Fact]
    public void Title_CreatesTheFreecamOnceAndKeepsLooping()
    {
        var output = Run("title 3; show");

        // Three title frames give a single creation message, yet the title counter reaches 3, so
        // the original loop keeps running. The task chain shows the freecam's task inserted right
        // after TITLE_RES_PROC, ahead of the panels.
        Assert.Single(output.Split('\n'), line => line == "[P5R Freecam] Freecam created");
        Assert.Contains("tasks: TITLE_RES_PROC, P5R Freecam, fldPanelMap, dateDraw", output);
        Assert.Contains("counters: title 3,", output);
    }

    [Fact]
    public void Toggle_SwitchesTheFreecamAndThePadFliesIt()
    {
        var output = Run("title; press toggle; field; stick 0 0 32767 0; field 10; stick 0 32767 0 0; hold rise roll_right; field 10; " +
            "stick 0 0 0 0; hold none; field; show; press toggle; field");

        Assert.Contains("[P5R Freecam] Freecam on", output);
        Assert.Contains("field camera: eye (0.48, 1.00, -0.88) fovy 45.00 roll 0.20", output);
        // The first slice runs on to the end of the output, so the off message from the second
        // toggle falls inside it.
        Assert.Contains("[P5R Freecam] Freecam off", Shows(output)[0]);
    }

    [Fact]
    public void Field_IsFrozenWhileTheFreecamIsOnAndRunsAgainWhenOff()
    {
        var shows = Shows(Run("title; press toggle; field; stick 0 32767 0 0; fovy 70; field 10; show; menu whole; " +
            "press toggle; field 10; show; menu camp"));

        // Each slice runs from one show to the next, so lines printed after a show, such as the
        // menu reply, land in that show's slice.
        Assert.Contains(" eye (0.00, 0.00, -0.90) fovy 45.00 roll 0.00", shows[0]);
        // The player stays at the origin, the panels and FUN_141475500 ran only once and the menu
        // is refused, so the field is frozen while the freecam is on.
        Assert.Contains("player: (0.00, 0.00, 0.00)", shows[0]);
        Assert.Contains("menu whole refused", shows[0]);
        Assert.Contains("panels: fldPanelMap 1, dateDraw 1, missionDraw 1, btlPartyPanel 1, fldRoadmap 1, fldPanelTip 1", shows[0]);
        Assert.Contains("FUN_141475500 1,", shows[0]);

        // After the toggle the player sits 0.9 back, nine moves of 0.1 at full stick. The game's
        // camera follows at player + (0, 2, 5), giving z = 4.10, with the fovy of 70 now applied.
        Assert.Contains(" eye (0.00, 2.00, 4.10) fovy 70.00", shows[1]);
        Assert.Contains("player: (0.00, 0.00, -0.90)", shows[1]);
        Assert.Contains("menu camp opened", shows[1]);
        Assert.Contains("panels: fldPanelMap 11, dateDraw 11, missionDraw 11, btlPartyPanel 11, fldRoadmap 11, fldPanelTip 11", shows[1]);
        Assert.Contains("FUN_141475500 10,", shows[1]);
    }

    [Fact]
    public void Event_ShowsTheFreecamInsteadOfTheScriptWhileOn()
    {
        var shows = Shows(Run("title; press toggle; event; stick 0 32767 0 0; event 5; evtcmd CameraShake; show; " +
            "press toggle; event; stick 0 0 0 0; event 2; evtcmd CameraShake; show"));

        Assert.Contains("event camera: eye (0.00, 0.00, -0.40)", shows[0]);
        // A script count of 1 is the evtcmd alone, so no event frame ran the script while the
        // freecam was on.
        Assert.Contains("event script 1", shows[0]);
        // The eye (3, 1.4, 8) is CameraShake run as the fourth script step: x is its command index
        // 3, and y is 1 + 4 × 0.1.
        Assert.Contains("event camera: eye (3.00, 1.40, 8.00)", shows[1]);
        Assert.Contains("event script 4", shows[1]);
    }

    [Fact]
    public void Battle_ShowsTheFreecamInsteadOfTheGamesCameraWhileOn()
    {
        var shows = Shows(Run("title; press toggle; battle; stick 0 32767 0 0; battle 5; show; press toggle; battle; stick 0 0 0 0; battle 2; show"));

        Assert.Contains("battle camera: eye (0.00, 0.00, -0.40)", shows[0]);
        // (2.96, 3.00, 9.55) is the game's orbit at angle 0.3, that is (10 sin 0.3, 3, 10 cos
        // 0.3), so the game's own update ran three times in all.
        Assert.Contains("battle camera: eye (2.96, 3.00, 9.55)", shows[1]);
    }

    [Fact]
    public void Config_AnEditReachesTheMod()
    {
        // The config command saves the file again and waits, which gives the mod's watcher time to
        // report the edit before input ends.
        Assert.Contains("P5R Freecam: Config updated, applying...", Run("config"));
        // A save while the editor still holds the file open leaves the next save still heard.
        Assert.Contains("P5R Freecam: Config updated, applying...", Run("config held; config"));
    }

    [Fact]
    public void FFI_NativeLogsCarryThePrefixAndFindPatternFindsTheBattleUpdate()
    {
        Assert.Contains("[P5R Freecam] Freecam created", Run("title"));

        var stripped = Run("title; press toggle; battle 2; show", "--strip btl_camera_update");
        Assert.Contains("[P5R Freecam] Couldn't find btl_camera_update", stripped);
        // An angle of 0.2 gives (1.99, 3.00, 9.80), so with this update's signature stripped, both
        // battle frames run the game's camera and the freecam does not take it over.
        Assert.Contains("battle camera: eye (1.99, 3.00, 9.80)", stripped);
    }
}
