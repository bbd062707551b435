/*
 * Runs as a Reloaded-II mod that locates game functions by byte-pattern scans and detours them
 * with Reloaded.Hooks, with the replacement logic held by the unmanaged side reached through
 * ReloadedFFI. The constructor caches the loader services in static fields and hands the FFI layer
 * pointers to the logging, directory, string-freeing and pattern-scan callbacks. It then runs
 * every RegisterHooks_ group. A group either queues main-module scans whose callbacks create and
 * activate a hook, or gives the FFI layer a static UserDefined_ callback that creates the hook at
 * an address the FFI layer passes in. In both cases the original-function wrapper address is
 * handed back through a __HOOK_SET_ call, so the unmanaged side can still invoke the game's own
 * code. After all mods have loaded, OnLoaderInit runs every ModLoaderInit_ group once and then
 * unsubscribes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using p5rpc.freecam.Configuration;
using p5rpc.freecam.ReloadedFFI.Hooks;
using p5rpc.freecam.Template;
using Reloaded.Hooks.Definitions;
using Reloaded.Hooks.ReloadedII.Interfaces;
using Reloaded.Memory;
using Reloaded.Memory.Sigscan;
using Reloaded.Memory.Sigscan.Definitions.Structs;
using Reloaded.Mod.Interfaces;
using p5rpc.freecam.ReloadedFFI;
using Reloaded.Memory.SigScan.ReloadedII.Interfaces;

namespace p5rpc.freecam
{
    public partial class Mod : ModBase // <= Do not Remove.
    {
        /// <summary>
        /// Provides access to the mod loader API.
        /// </summary>
        private static IModLoader? _modLoader;

        /// <summary>
        /// Provides access to the Reloaded.Hooks API.
        /// </summary>
        /// <remarks>This is null if you remove dependency on Reloaded.SharedLib.Hooks in your mod.</remarks>
        private static IReloadedHooks? _hooks;

        /// <summary>
        /// Provides access to the Reloaded logger.
        /// </summary>
        private static ILogger? _logger;

        /// <summary>
        /// Entry point into the mod, instance that created this class.
        /// </summary>
        private static IMod? _owner;

        /// <summary>
        /// The user's settings for this mod, from its Config.json.
        /// </summary>
        private Config _configuration;

        /// <summary>
        /// The configuration of the currently executing mod.
        /// </summary>
        private static IModConfig? _modConfig;

        /// <summary>
        /// Queues pattern scans over the main module; obtained in the constructor from the Reloaded
        /// Startup Scanner mod, so SigScan must not run before that assignment.
        /// </summary>
        private readonly IStartupScanner _startupScanner;

        /// <summary>
        /// Base address of the process's main module, read once in the constructor.
        /// </summary>
        private static nint _baseAddress;

        /// <summary>
        /// Set at the end of the constructor; the static UserDefined_ callbacks go through it to
        /// store their hooks in instance fields, so they must not run before construction finishes.
        /// </summary>
        private static Mod? _instance;

        /// <summary>
        /// Queues one scan of the main module for pattern, where ?? bytes are wildcards. On a
        /// match, hookerCb receives the match position as an offset from the module start rather
        /// than an absolute address. On a miss it logs name in red and never calls hookerCb, which
        /// leaves that hook's field null.
        /// </summary>
        public void SigScan(string pattern, string name, Action<nuint> hookerCb)
        {
            _startupScanner.AddMainModuleScan(pattern, result =>
            {
                // A missing pattern is not fatal here: the mod keeps loading and only this one
                // hook is skipped.
                if (!result.Found)
                {
                    _logger!.WriteLineAsync("Couldn't find location for " + name + ", stuff will break :(", System.Drawing.Color.Red);
                    return;
                }

                hookerCb((nuint)result.Offset);
            });
        }

        /// <summary>
        /// Gets a single controller from another mod.
        /// Throws if that mod doesn't have that controller.
        /// </summary>
        private IControllerType GetDependency<IControllerType>(string modName) where IControllerType : class
        {
            // The loader returns controllers as weak references, so a missing mod (null) and a
            // collected target both end up in the exception below.
            var weakRef = _modLoader!.GetController<IControllerType>();
            if (weakRef != null && weakRef.TryGetTarget(out var ret))
                return ret;
            throw new Exception($"P5R Freecam: Could not get controller for \"{modName}\". This depedency is likely missing.");
        }

        /// <summary>
        /// Runs once when the loader creates the mod. The order matters: the statics are filled
        /// first because every helper and FFI callback reads them. The startup scanner must exist
        /// before any RegisterHooks_ group calls SigScan. Any failed check throws, which stops the
        /// mod from loading.
        /// </summary>
        public Mod(ModContext context)
        {
            // These statics are shared with the static [UnmanagedCallersOnly] callbacks, which
            // have no instance to read from.
            _modLoader = context.ModLoader;
            _hooks = context.Hooks;
            _logger = context.Logger;
            _owner = context.Owner;
            _configuration = context.Configuration;
            _modConfig = context.ModConfig;

            // MainModule can be null, and this check turns that case into a clear exception
            // instead of a null dereference.
            var currentProcess = Process.GetCurrentProcess();
            if (currentProcess == null || currentProcess.MainModule == null)
            {
                throw new Exception("P5R Freecam: Process is null");
            }
            _baseAddress = currentProcess.MainModule.BaseAddress;

            // Every hook below is created through _hooks, so the mod refuses to load without the
            // shared hooks library.
            if (_hooks == null)
            {
                throw new Exception("P5R Freecam: Could not get controller for Reloaded hooks");
            }

            _startupScanner = GetDependency<IStartupScanner>($"Reloaded Startup Scanner");

            // Done before any callback registration, so the FFI layer is set up for this process
            // before it receives function pointers.
            ReloadedFFI.Utilities.set_current_process();

            // Logger and mod-loader callbacks are handed over before the hook groups, so any
            // native code those registrations reach can already log and query directories.
            RegisterLogger();
            RegisterModLoaderAPI();

            // Each group either queues scans or registers UserDefined_ callbacks; groups with
            // empty bodies do nothing.
            RegisterHooks_D75E8A4B1A55A2B();
            RegisterHooks_FC2552211D9EE4B1();
            RegisterHooks_5805B070576B9555();
            RegisterHooks_65059295A28EE6A();
            RegisterHooks_A9CC3F5EFE5B04B4();
            RegisterHooks_652304440E2D7AA3();
            RegisterHooks_2C5F8235CC9DC3F8();
            RegisterHooks_60046C0337AAC76B();
            RegisterHooks_8D9A89C3B7639F59();
            RegisterHooks_ED084E3C569FD382();
            RegisterHooks_E1673B5F7AE48CA7();
            RegisterHooks_8466F944FB6E9AD4();
            RegisterHooks_C66B66604F72DA2A();
            RegisterHooks_631BA9466019723E();
            RegisterHooks_3E5032874EDD53D6();
            RegisterHooks_B575BD28A6B7DD09();
            RegisterHooks_9947ED48711A3F8C();
            RegisterHooks_AA4C73848D020960();
            RegisterHooks_A1FE7D1F4D54DCD4();
            RegisterHooks_B32754E31EA9AB1D();
            RegisterHooks_20B81603D0E5FEE9();
            RegisterHooks_CFC8970E477CADF0();
            // Assigned only after every group has registered, so a UserDefined_ callback invoked
            // during registration would find _instance still null.
            _instance = this;

            // OnLoaderInit runs once every mod has loaded, which is when cross-mod setup such as
            // the battle hooks is done.
            _modLoader.OnModLoaderInitialized += OnLoaderInit;
            _modLoader.ModLoading += OnModLoading;
        }

        /// <summary>
        /// Calls every ModLoaderInit_ group in the same order as registration. In this file only
        /// ModLoaderInit_E1673B5F7AE48CA7 has a body.
        /// </summary>
        private void OnLoaderInit()
        {
            ModLoaderInit_D75E8A4B1A55A2B();
            ModLoaderInit_FC2552211D9EE4B1();
            ModLoaderInit_5805B070576B9555();
            ModLoaderInit_65059295A28EE6A();
            ModLoaderInit_A9CC3F5EFE5B04B4();
            ModLoaderInit_652304440E2D7AA3();
            ModLoaderInit_2C5F8235CC9DC3F8();
            ModLoaderInit_60046C0337AAC76B();
            ModLoaderInit_8D9A89C3B7639F59();
            ModLoaderInit_ED084E3C569FD382();
            ModLoaderInit_E1673B5F7AE48CA7();
            ModLoaderInit_8466F944FB6E9AD4();
            ModLoaderInit_C66B66604F72DA2A();
            ModLoaderInit_631BA9466019723E();
            ModLoaderInit_3E5032874EDD53D6();
            ModLoaderInit_B575BD28A6B7DD09();
            ModLoaderInit_9947ED48711A3F8C();
            ModLoaderInit_AA4C73848D020960();
            ModLoaderInit_A1FE7D1F4D54DCD4();
            ModLoaderInit_B32754E31EA9AB1D();
            ModLoaderInit_20B81603D0E5FEE9();
            ModLoaderInit_CFC8970E477CADF0();
            
            // We no longer need to listen for mods loading.
            _modLoader!.OnModLoaderInitialized -= OnLoaderInit;
            // Both handlers are removed here, so a second loader-initialised event would not run
            // the groups again.
            _modLoader.ModLoading -= OnModLoading;
        }

         /// <summary>
         /// Subscribed in the constructor and removed in OnLoaderInit; it takes no action for any
         /// mod.
         /// </summary>
         private void OnModLoading(IModV1 mod, IModConfigV1 conf)
        {

        }

        /* Mod logic handling */

        #region Standard Overrides
        public override void ConfigurationUpdated(Config configuration)
        {
            // Apply settings from configuration.
            _configuration = configuration;
            // Only the field is replaced; hooks already installed are not re-created by this
            // method.
            _logger!.WriteLine($"P5R Freecam: Config updated, applying...");
        }
        #endregion

        #region For Exports, Serialization etc.
        #pragma warning disable CS8618
        /// <summary>
        /// Leaves every non-nullable field unset, which is why CS8618 is suppressed around it.
        /// </summary>
        public Mod() { }
        #pragma warning restore CS8618
        #endregion

        
        
        #region Hooking (A20B81603D0E5FEE9)
        public void RegisterHooks_20B81603D0E5FEE9() {}

        public void ModLoaderInit_20B81603D0E5FEE9() {}
        #endregion
        
        #region Hooking (A2C5F8235CC9DC3F8)
        public void RegisterHooks_2C5F8235CC9DC3F8() {}

        public void ModLoaderInit_2C5F8235CC9DC3F8() {}
        #endregion
        
        #region Hooking (A3E5032874EDD53D6)
        public void RegisterHooks_3E5032874EDD53D6() {}

        public void ModLoaderInit_3E5032874EDD53D6() {}
        #endregion
        
        #region Hooking (A5805B070576B9555)
        public void RegisterHooks_5805B070576B9555() {}

        public void ModLoaderInit_5805B070576B9555() {}
        #endregion
        
        #region Hooking (A60046C0337AAC76B)
        public void RegisterHooks_60046C0337AAC76B() {}

        public void ModLoaderInit_60046C0337AAC76B() {}
        #endregion
        
        #region Hooking (A631BA9466019723E)
        /// <summary>
        /// Queues two scans. Each match is passed to a set function that returns the address to
        /// detour, and a hook is created there with the replacement taken from
        /// Hooks_631BA9466019723E.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void RegisterHooks_631BA9466019723E()
        {
            SigScan("48 89 5C 24 ?? 48 89 6C 24 ?? 56 57 41 55 41 56 41 57 48 83 EC 30 48 8B 59 ??", "TITLE_RES_PROC_LOOP", (x) => {
                byte* addr = Hooks_631BA9466019723E.setTITLE_RES_PROC_LOOP(x);
                // Activate() installs the detour. The IHook is kept in a field so the hook and its
                // delegate stay reachable for as long as the game may call them.
                _TITLE_RES_PROC_LOOP = _hooks.CreateHook<Hooks_631BA9466019723E.TITLE_RES_PROC_LOOPDelegate>(Hooks_631BA9466019723E.TITLE_RES_PROC_LOOP, (long)addr).Activate();
                // The wrapper address is cast to a stdcall pointer taking byte* and returning
                // ulong, matching TITLE_RES_PROC_LOOPDelegate, and is handed over so the
                // replacement can call the original.
                Hooks_631BA9466019723E.__HOOK_SET_TITLE_RES_PROC_LOOP((delegate* unmanaged[Stdcall]<byte*, ulong>)_TITLE_RES_PROC_LOOP.OriginalFunctionWrapperAddress);
            });
            SigScan("48 89 5C 24 ?? 57 48 83 EC 60 8B 1A", "FUN_141475500", (x) => {
                byte* addr = Hooks_631BA9466019723E.setFUN_141475500(x);
                _FUN_141475500 = _hooks.CreateHook<Hooks_631BA9466019723E.FUN_141475500Delegate>(Hooks_631BA9466019723E.FUN_141475500, (long)addr).Activate();
                // This signature passes nine pointer-sized arguments and returns nothing; the cast
                // must match FUN_141475500Delegate, or calls through it will corrupt arguments.
                Hooks_631BA9466019723E.__HOOK_SET_FUN_141475500((delegate* unmanaged[Stdcall]<nuint, nuint, nuint, nuint, nuint, nuint, nuint, nuint, nuint, void>)_FUN_141475500.OriginalFunctionWrapperAddress);
            });
        }
        
        /// <summary>
        /// Both fields stay null if their scan fails.
        /// </summary>
        private IHook<Hooks_631BA9466019723E.TITLE_RES_PROC_LOOPDelegate> _TITLE_RES_PROC_LOOP;
        private IHook<Hooks_631BA9466019723E.FUN_141475500Delegate> _FUN_141475500;
        public void ModLoaderInit_631BA9466019723E() {}
        #endregion
        
        #region Hooking (A65059295A28EE6A)
        public void RegisterHooks_65059295A28EE6A() {}

        public void ModLoaderInit_65059295A28EE6A() {}
        #endregion
        
        #region Hooking (A652304440E2D7AA3)
        public void RegisterHooks_652304440E2D7AA3() {}

        public void ModLoaderInit_652304440E2D7AA3() {}
        #endregion
        
        #region Hooking (A8466F944FB6E9AD4)
        /// <summary>
        /// Mixes both hooking styles. Five camera callbacks are handed to the FFI layer, which
        /// calls each one with an address to detour. The EVENT_COMMAND_TYPES_HOOK scan only passes
        /// a derived address without creating a hook, and EvtStateLoop is hooked directly after its
        /// scan.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void RegisterHooks_8466F944FB6E9AD4()
        {
            // The & operator on an [UnmanagedCallersOnly] method yields a native-callable function
            // pointer; the method itself cannot be called from managed code.
            Hooks_8466F944FB6E9AD4.__USER_SET_CAMERA_MOVE_DIRECT_FUNC_1_0(&UserDefined_camera_move_direct_func_1_0);
            Hooks_8466F944FB6E9AD4.__USER_SET_CAMERA_SET_ASSET_FUNC_1_0(&UserDefined_camera_set_asset_func_1_0);
            Hooks_8466F944FB6E9AD4.__USER_SET_CAMERA_SET_DIRECT_FUNC_1_0(&UserDefined_camera_set_direct_func_1_0);
            Hooks_8466F944FB6E9AD4.__USER_SET_CAMERA_SHAKE_FUNC_1_0(&UserDefined_camera_shake_func_1_0);
            Hooks_8466F944FB6E9AD4.__USER_SET_CAMERA_SET_FIELD_FUNC_1_0(&UserDefined_camera_set_field_func_1_0);
            SigScan("48 8D 0D ?? ?? ?? ?? 48 63 C3 48 C1 E0 04 48 8B 04 08", "EVENT_COMMAND_TYPES_HOOK", (x) => {
                byte* addr = Hooks_8466F944FB6E9AD4.set_event_command_name(x);
                // The address goes over as a plain nuint, not a function pointer, because no
                // detour is created for this match.
                Hooks_8466F944FB6E9AD4.__HOOK_SET_EVENT_COMMAND_TYPES_HOOK((nuint)addr);
            });
            SigScan("48 89 5C 24 ?? 48 89 74 24 ?? 57 48 83 EC 20 48 8B 79 10", "EvtStateLoop", HookEvtStateLoop);
        }
        
        /// <summary>
        /// Scan callback for EvtStateLoop. It detours at the address returned by set_evt_state_loop
        /// and returns the original wrapper as a (byte*, float) to ulong stdcall pointer.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe void HookEvtStateLoop(nuint x)
        {
            byte* addr = Hooks_8466F944FB6E9AD4.set_evt_state_loop(x);
            _EvtStateLoop = _hooks.CreateHook<Hooks_8466F944FB6E9AD4.EvtStateLoopDelegate>(Hooks_8466F944FB6E9AD4.EvtStateLoop, (long)addr).Activate();
            Hooks_8466F944FB6E9AD4.__HOOK_SET_EVTSTATELOOP((delegate* unmanaged[Stdcall]<byte*, float, ulong>)_EvtStateLoop.OriginalFunctionWrapperAddress);
        }
        
        /// <summary>
        /// Called from unmanaged code with the address to detour. It stores the hook on _instance,
        /// because a static method has no instance fields of its own. The four camera callbacks
        /// below follow the same pattern, each with a (byte*) to bool original.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_camera_move_direct_func_1_0(nuint addr)
        {
            // _instance! assumes construction has completed; see the note on _instance.
            _instance!._camera_move_direct_func_1_0 = _hooks.CreateHook<Hooks_8466F944FB6E9AD4.camera_move_direct_func_1_0Delegate>(Hooks_8466F944FB6E9AD4.camera_move_direct_func_1_0, (long)addr).Activate();
            Hooks_8466F944FB6E9AD4.__HOOK_SET_CAMERA_MOVE_DIRECT_FUNC_1_0((delegate* unmanaged[Stdcall]<byte*, bool>)_instance!._camera_move_direct_func_1_0.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_camera_set_asset_func_1_0(nuint addr)
        {
            _instance!._camera_set_asset_func_1_0 = _hooks.CreateHook<Hooks_8466F944FB6E9AD4.camera_set_asset_func_1_0Delegate>(Hooks_8466F944FB6E9AD4.camera_set_asset_func_1_0, (long)addr).Activate();
            Hooks_8466F944FB6E9AD4.__HOOK_SET_CAMERA_SET_ASSET_FUNC_1_0((delegate* unmanaged[Stdcall]<byte*, bool>)_instance!._camera_set_asset_func_1_0.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_camera_set_direct_func_1_0(nuint addr)
        {
            _instance!._camera_set_direct_func_1_0 = _hooks.CreateHook<Hooks_8466F944FB6E9AD4.camera_set_direct_func_1_0Delegate>(Hooks_8466F944FB6E9AD4.camera_set_direct_func_1_0, (long)addr).Activate();
            Hooks_8466F944FB6E9AD4.__HOOK_SET_CAMERA_SET_DIRECT_FUNC_1_0((delegate* unmanaged[Stdcall]<byte*, bool>)_instance!._camera_set_direct_func_1_0.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_camera_shake_func_1_0(nuint addr)
        {
            _instance!._camera_shake_func_1_0 = _hooks.CreateHook<Hooks_8466F944FB6E9AD4.camera_shake_func_1_0Delegate>(Hooks_8466F944FB6E9AD4.camera_shake_func_1_0, (long)addr).Activate();
            Hooks_8466F944FB6E9AD4.__HOOK_SET_CAMERA_SHAKE_FUNC_1_0((delegate* unmanaged[Stdcall]<byte*, bool>)_instance!._camera_shake_func_1_0.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_camera_set_field_func_1_0(nuint addr)
        {
            _instance!._camera_set_field_func_1_0 = _hooks.CreateHook<Hooks_8466F944FB6E9AD4.camera_set_field_func_1_0Delegate>(Hooks_8466F944FB6E9AD4.camera_set_field_func_1_0, (long)addr).Activate();
            Hooks_8466F944FB6E9AD4.__HOOK_SET_CAMERA_SET_FIELD_FUNC_1_0((delegate* unmanaged[Stdcall]<byte*, bool>)_instance!._camera_set_field_func_1_0.OriginalFunctionWrapperAddress);
        }
        
        /// <summary>
        /// Populated by HookEvtStateLoop and the five camera callbacks; each stays null until its
        /// address arrives.
        /// </summary>
        private IHook<Hooks_8466F944FB6E9AD4.EvtStateLoopDelegate> _EvtStateLoop;
        private IHook<Hooks_8466F944FB6E9AD4.camera_move_direct_func_1_0Delegate> _camera_move_direct_func_1_0;
        private IHook<Hooks_8466F944FB6E9AD4.camera_set_asset_func_1_0Delegate> _camera_set_asset_func_1_0;
        private IHook<Hooks_8466F944FB6E9AD4.camera_set_direct_func_1_0Delegate> _camera_set_direct_func_1_0;
        private IHook<Hooks_8466F944FB6E9AD4.camera_shake_func_1_0Delegate> _camera_shake_func_1_0;
        private IHook<Hooks_8466F944FB6E9AD4.camera_set_field_func_1_0Delegate> _camera_set_field_func_1_0;
        public void ModLoaderInit_8466F944FB6E9AD4() {}
        #endregion
        
        #region Hooking (A8D9A89C3B7639F59)
        public void RegisterHooks_8D9A89C3B7639F59() {}

        public void ModLoaderInit_8D9A89C3B7639F59() {}
        #endregion
        
        #region Hooking (A9947ED48711A3F8C)
        public void RegisterHooks_9947ED48711A3F8C() {}

        public void ModLoaderInit_9947ED48711A3F8C() {}
        #endregion
        
        #region Hooking (AA1FE7D1F4D54DCD4)
        public void RegisterHooks_A1FE7D1F4D54DCD4() {}

        public void ModLoaderInit_A1FE7D1F4D54DCD4() {}
        #endregion
        
        #region Hooking (AA9CC3F5EFE5B04B4)
        public void RegisterHooks_A9CC3F5EFE5B04B4() {}

        public void ModLoaderInit_A9CC3F5EFE5B04B4() {}
        #endregion
        
        #region Hooking (AAA4C73848D020960)
        public void RegisterHooks_AA4C73848D020960() {}

        public void ModLoaderInit_AA4C73848D020960() {}
        #endregion
        
        #region Hooking (AB32754E31EA9AB1D)
        public void RegisterHooks_B32754E31EA9AB1D() {}

        public void ModLoaderInit_B32754E31EA9AB1D() {}
        #endregion
        
        #region Hooking (AB575BD28A6B7DD09)
        public void RegisterHooks_B575BD28A6B7DD09() {}

        public void ModLoaderInit_B575BD28A6B7DD09() {}
        #endregion
        
        #region Hooking (AC66B66604F72DA2A)
        /// <summary>
        /// Registers ten UserDefined_ callbacks that the FFI layer calls with addresses to detour.
        /// It also queues four scans: two only pass derived addresses (GFD_PLATFORM_HOOK and
        /// FLD_PROC_TABLE), and two create hooks directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void RegisterHooks_C66B66604F72DA2A()
        {
            // The first four callbacks restore (byte*) to bool originals; the six update callbacks
            // after them restore (byte*, float) to ulong originals.
            Hooks_C66B66604F72DA2A.__USER_SET_WHOLEEXEC(&UserDefined_wholeExec);
            Hooks_C66B66604F72DA2A.__USER_SET_SAVEEXEC(&UserDefined_saveExec);
            Hooks_C66B66604F72DA2A.__USER_SET_LOGEXEC(&UserDefined_logExec);
            Hooks_C66B66604F72DA2A.__USER_SET_CAMPEXEC(&UserDefined_campExec);
            Hooks_C66B66604F72DA2A.__USER_SET_FLDPANELMAPUPDATE(&UserDefined_fldPanelMapUpdate);
            Hooks_C66B66604F72DA2A.__USER_SET_DATEDRAWUPDATE(&UserDefined_dateDrawUpdate);
            Hooks_C66B66604F72DA2A.__USER_SET_MISSIONDRAWUPDATE(&UserDefined_missionDrawUpdate);
            Hooks_C66B66604F72DA2A.__USER_SET_BTLPARTYPANELUPDATE(&UserDefined_btlPartyPanelUpdate);
            Hooks_C66B66604F72DA2A.__USER_SET_FLDROADMAPUPDATE(&UserDefined_fldRoadmapUpdate);
            Hooks_C66B66604F72DA2A.__USER_SET_FLDPANELTIPUPDATE(&UserDefined_fldPanelTipUpdate);
            SigScan("48 8D 05 ?? ?? ?? ?? 8B 50 04 85 D2 74 ??", "GFD_PLATFORM_HOOK", (x) => {
                byte* addr = Hooks_C66B66604F72DA2A.setGfdPlatformHook(x);
                // Only the derived address is passed on; no IHook field exists for this match.
                Hooks_C66B66604F72DA2A.__HOOK_SET_GFD_PLATFORM_HOOK((nuint)addr);
            });
            SigScan("48 8D 15 ?? ?? ?? ?? 48 63 C8 48 C1 E1 04 48 8B 4C 11 08", "FLD_PROC_TABLE", (x) => {
                byte* addr = Hooks_C66B66604F72DA2A.setfldProcTable(x);
                Hooks_C66B66604F72DA2A.__HOOK_SET_FLD_PROC_TABLE((nuint)addr);
            });
            SigScan("40 53 48 83 EC 50 0F 29 74 24 ?? 48 8B 59 10 0F 28 F1", "fldPCMoveUpdate", HookFldPCMoveUpdate);
            SigScan("F3 0F 11 89 ?? ?? 00 00 80 89 ?? ?? 00 00 01 C3", "gfdCameraSetFovy", HookGfdCameraSetFovy);
        }
        
        /// <summary>
        /// Scan callback for fldPCMoveUpdate; the original wrapper is a (byte*, float) stdcall
        /// pointer with no return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe void HookFldPCMoveUpdate(nuint x)
        {
            byte* addr = Hooks_C66B66604F72DA2A.setfldPCMoveUpdate(x);
            _fldPCMoveUpdate = _hooks.CreateHook<Hooks_C66B66604F72DA2A.fldPCMoveUpdateDelegate>(Hooks_C66B66604F72DA2A.fldPCMoveUpdate, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_FLDPCMOVEUPDATE((delegate* unmanaged[Stdcall]<byte*, float, void>)_fldPCMoveUpdate.OriginalFunctionWrapperAddress);
        }
        /// <summary>
        /// Scan callback for gfdCameraSetFovy, with the same (byte*, float) to void shape as
        /// fldPCMoveUpdate.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private unsafe void HookGfdCameraSetFovy(nuint x)
        {
            byte* addr = Hooks_C66B66604F72DA2A.setGfdCameraSetFovy(x);
            _gfdCameraSetFovy = _hooks.CreateHook<Hooks_C66B66604F72DA2A.gfdCameraSetFovyDelegate>(Hooks_C66B66604F72DA2A.gfdCameraSetFovy, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_GFDCAMERASETFOVY((delegate* unmanaged[Stdcall]<byte*, float, void>)_gfdCameraSetFovy.OriginalFunctionWrapperAddress);
        }
        
        /// <summary>
        /// Each callback in this group stores one hook on _instance and then returns that hook's
        /// original wrapper to the FFI layer through the matching __HOOK_SET_ function.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_wholeExec(nuint addr)
        {
            _instance!._wholeExec = _hooks.CreateHook<Hooks_C66B66604F72DA2A.wholeExecDelegate>(Hooks_C66B66604F72DA2A.wholeExec, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_WHOLEEXEC((delegate* unmanaged[Stdcall]<byte*, bool>)_instance!._wholeExec.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_saveExec(nuint addr)
        {
            _instance!._saveExec = _hooks.CreateHook<Hooks_C66B66604F72DA2A.saveExecDelegate>(Hooks_C66B66604F72DA2A.saveExec, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_SAVEEXEC((delegate* unmanaged[Stdcall]<byte*, bool>)_instance!._saveExec.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_logExec(nuint addr)
        {
            _instance!._logExec = _hooks.CreateHook<Hooks_C66B66604F72DA2A.logExecDelegate>(Hooks_C66B66604F72DA2A.logExec, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_LOGEXEC((delegate* unmanaged[Stdcall]<byte*, bool>)_instance!._logExec.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_campExec(nuint addr)
        {
            _instance!._campExec = _hooks.CreateHook<Hooks_C66B66604F72DA2A.campExecDelegate>(Hooks_C66B66604F72DA2A.campExec, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_CAMPEXEC((delegate* unmanaged[Stdcall]<byte*, bool>)_instance!._campExec.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_fldPanelMapUpdate(nuint addr)
        {
            // From here on, the update hooks take a float as well as the byte* and return ulong;
            // the pointer cast must match each delegate.
            _instance!._fldPanelMapUpdate = _hooks.CreateHook<Hooks_C66B66604F72DA2A.fldPanelMapUpdateDelegate>(Hooks_C66B66604F72DA2A.fldPanelMapUpdate, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_FLDPANELMAPUPDATE((delegate* unmanaged[Stdcall]<byte*, float, ulong>)_instance!._fldPanelMapUpdate.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_dateDrawUpdate(nuint addr)
        {
            _instance!._dateDrawUpdate = _hooks.CreateHook<Hooks_C66B66604F72DA2A.dateDrawUpdateDelegate>(Hooks_C66B66604F72DA2A.dateDrawUpdate, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_DATEDRAWUPDATE((delegate* unmanaged[Stdcall]<byte*, float, ulong>)_instance!._dateDrawUpdate.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_missionDrawUpdate(nuint addr)
        {
            _instance!._missionDrawUpdate = _hooks.CreateHook<Hooks_C66B66604F72DA2A.missionDrawUpdateDelegate>(Hooks_C66B66604F72DA2A.missionDrawUpdate, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_MISSIONDRAWUPDATE((delegate* unmanaged[Stdcall]<byte*, float, ulong>)_instance!._missionDrawUpdate.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_btlPartyPanelUpdate(nuint addr)
        {
            _instance!._btlPartyPanelUpdate = _hooks.CreateHook<Hooks_C66B66604F72DA2A.btlPartyPanelUpdateDelegate>(Hooks_C66B66604F72DA2A.btlPartyPanelUpdate, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_BTLPARTYPANELUPDATE((delegate* unmanaged[Stdcall]<byte*, float, ulong>)_instance!._btlPartyPanelUpdate.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_fldRoadmapUpdate(nuint addr)
        {
            _instance!._fldRoadmapUpdate = _hooks.CreateHook<Hooks_C66B66604F72DA2A.fldRoadmapUpdateDelegate>(Hooks_C66B66604F72DA2A.fldRoadmapUpdate, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_FLDROADMAPUPDATE((delegate* unmanaged[Stdcall]<byte*, float, ulong>)_instance!._fldRoadmapUpdate.OriginalFunctionWrapperAddress);
        }
        
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_fldPanelTipUpdate(nuint addr)
        {
            _instance!._fldPanelTipUpdate = _hooks.CreateHook<Hooks_C66B66604F72DA2A.fldPanelTipUpdateDelegate>(Hooks_C66B66604F72DA2A.fldPanelTipUpdate, (long)addr).Activate();
            Hooks_C66B66604F72DA2A.__HOOK_SET_FLDPANELTIPUPDATE((delegate* unmanaged[Stdcall]<byte*, float, ulong>)_instance!._fldPanelTipUpdate.OriginalFunctionWrapperAddress);
        }
        
        /// <summary>
        /// Hook fields for this group; each stays null until its scan matches or its callback runs.
        /// </summary>
        private IHook<Hooks_C66B66604F72DA2A.fldPCMoveUpdateDelegate> _fldPCMoveUpdate;
        private IHook<Hooks_C66B66604F72DA2A.gfdCameraSetFovyDelegate> _gfdCameraSetFovy;
        private IHook<Hooks_C66B66604F72DA2A.wholeExecDelegate> _wholeExec;
        private IHook<Hooks_C66B66604F72DA2A.saveExecDelegate> _saveExec;
        private IHook<Hooks_C66B66604F72DA2A.logExecDelegate> _logExec;
        private IHook<Hooks_C66B66604F72DA2A.campExecDelegate> _campExec;
        private IHook<Hooks_C66B66604F72DA2A.fldPanelMapUpdateDelegate> _fldPanelMapUpdate;
        private IHook<Hooks_C66B66604F72DA2A.dateDrawUpdateDelegate> _dateDrawUpdate;
        private IHook<Hooks_C66B66604F72DA2A.missionDrawUpdateDelegate> _missionDrawUpdate;
        private IHook<Hooks_C66B66604F72DA2A.btlPartyPanelUpdateDelegate> _btlPartyPanelUpdate;
        private IHook<Hooks_C66B66604F72DA2A.fldRoadmapUpdateDelegate> _fldRoadmapUpdate;
        private IHook<Hooks_C66B66604F72DA2A.fldPanelTipUpdateDelegate> _fldPanelTipUpdate;
        public void ModLoaderInit_C66B66604F72DA2A() {}
        #endregion
        
        #region Hooking (ACFC8970E477CADF0)
        public void RegisterHooks_CFC8970E477CADF0() {}

        public void ModLoaderInit_CFC8970E477CADF0() {}
        #endregion
        
        #region Hooking (AD75E8A4B1A55A2B)
        public void RegisterHooks_D75E8A4B1A55A2B() {}

        public void ModLoaderInit_D75E8A4B1A55A2B() {}
        #endregion
        
        #region Hooking (AE1673B5F7AE48CA7)
        private static ulong XRD744_STEAM_101 = 6151954646714243027ul;
        private static ulong XRD744_STEAM_103B = 6652676598817389477ul;
        private static ulong XRD744_STEAM_104 = 2973816467249917543ul;
        private static ulong XRD744_UWP_101 = 14160468953506088391ul;
        private static ulong XRD759_STEAM_1011 = 4166181172563494489ul;
        private static ulong XRD759_STEAM_1013 = 6080337945682367456ul;
        private static ulong XRD759_STEAM_102 = 9115691118727554835ul;
        private static ulong XRD759_STEAM_103 = 9603978301430653075ul;
        private static ulong XRD759_STEAM_109 = 5932219647951978258ul;
        private static ulong XRD759_UWP_1011 = 5896257877039119768ul;
        private static ulong XRD759_UWP_1013 = 11188615823478994996ul;
        private static ulong XRD759_UWP_102 = 14060678147684652037ul;
        private static ulong XRD759_UWP_103 = 14748249021191981199ul;
        private static ulong XRD777_STEAM_107 = 7295662698517631579ul;
        private static ulong XRD777_STEAM_108 = 6799588161141190487ul;
        private static ulong XRD777_STEAM_109 = 2571281968573083132ul;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public unsafe void RegisterHooks_E1673B5F7AE48CA7()
        {
            Hooks_E1673B5F7AE48CA7.__USER_SET_BTL_CAMERA_UPDATE(&UserDefined_btl_camera_update);
        }

        /// <summary>
        /// Called from unmanaged code with the address of the battle camera update. The original
        /// wrapper takes two byte* and a float and returns nothing.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static unsafe void UserDefined_btl_camera_update(nuint addr)
        {
            _instance!._btl_camera_update = _hooks.CreateHook<Hooks_E1673B5F7AE48CA7.btl_camera_updateDelegate>(Hooks_E1673B5F7AE48CA7.btl_camera_update, (long)addr).Activate();
            Hooks_E1673B5F7AE48CA7.__HOOK_SET_BTL_CAMERA_UPDATE((delegate* unmanaged[Stdcall]<byte*, byte*, float, void>)_instance!._btl_camera_update.OriginalFunctionWrapperAddress);
        }

        private IHook<Hooks_E1673B5F7AE48CA7.btl_camera_updateDelegate> _btl_camera_update;

        /// <summary>
        /// Runs after every mod has loaded, unlike the constructor-time registration above. It is
        /// the only ModLoaderInit_ group here with a body.
        /// </summary>
        public void ModLoaderInit_E1673B5F7AE48CA7() {
            Hooks_E1673B5F7AE48CA7.setup_battle_hooks();
        }
        #endregion
        
        #region Hooking (AED084E3C569FD382)
        public void RegisterHooks_ED084E3C569FD382() {}

        public void ModLoaderInit_ED084E3C569FD382() {}
        #endregion

        #region Hooking (AFC2552211D9EE4B1)
        public void RegisterHooks_FC2552211D9EE4B1() {}

        public void ModLoaderInit_FC2552211D9EE4B1() {}
        #endregion
        
        #region FFI
        /// <summary>
        /// Gives the FFI layer two logging entry points: one that writes without a line break and
        /// one that writes with a line break.
        /// </summary>
        public unsafe void RegisterLogger()
        {
            ReloadedFFI.Utilities.set_reloaded_logger_write(&ReloadedLoggerWrite);
            ReloadedFFI.Utilities.set_reloaded_logger_write_line(&ReloadedLoggerWriteLine);
        }

        /// <summary>
        /// The directory functions return memory that the native caller must release through the
        /// free_csharp_string pointer registered alongside them.
        /// </summary>
        public unsafe void RegisterModLoaderAPI()
        {
            ReloadedFFI.Utilities.set_get_directory_for_mod(&GetDirectoryForMod);
            ReloadedFFI.Utilities.set_get_config_directory(&GetConfigDirectory);
            ReloadedFFI.Utilities.set_free_csharp_string(&FreeCSharpString);
            ReloadedFFI.Utilities.set_find_pattern(&FindPattern);
        }

        /// <summary>
        /// Reads len bytes of UTF-8 from p; the text need not be null-terminated. Only bit 0 of
        /// showPrefix is tested, so a value of 3 adds the prefix while 2 does not. color is read as
        /// a packed ARGB int, so 0xFFFF0000 gives opaque red.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static void ReloadedLoggerWrite(nint p, nint len, int color, int level, byte showPrefix)
        {
            var str = (showPrefix & 1) != 0
                ? "[P5R Freecam] " + Marshal.PtrToStringUTF8(p, (int)len)!
                : Marshal.PtrToStringUTF8(p, (int)len)!;

            _logger!.WriteAsync(str, Color.FromArgb(color));
        }

        /// <summary>
        /// Same decoding as ReloadedLoggerWrite, but ends the output with a line break.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static void ReloadedLoggerWriteLine(nint p, nint len, int color, int level, byte showPrefix)
        {
            var str = (showPrefix & 1) != 0
                ? "[P5R Freecam] " + Marshal.PtrToStringUTF8(p, (int)len)!
                : Marshal.PtrToStringUTF8(p, (int)len)!;
            _logger!.WriteLineAsync(str, Color.FromArgb(color));
        }

        /// <summary>
        /// Returns the mod's install folder as a null-terminated UTF-16 string in memory from
        /// AllocHGlobal; the caller owns it and must pass it to FreeCSharpString.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static nint GetDirectoryForMod()
        {
            return Marshal.StringToHGlobalUni(_modLoader!.GetDirectoryForModId(_modConfig!.ModId));
        }

        /// <summary>
        /// Same ownership rule as GetDirectoryForMod, for the loader's per-mod config folder.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static nint GetConfigDirectory()
        {
            return Marshal.StringToHGlobalUni(_modLoader!.GetModConfigDirectory(_modConfig!.ModId));
        }

        /// <summary>
        /// Counterpart to the two directory functions; it must only receive pointers they returned,
        /// because FreeHGlobal releases AllocHGlobal memory.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public static void FreeCSharpString(nint p)
        {
            Marshal.FreeHGlobal(p);
        }

        /// <summary>
        /// Scans the len bytes starting at start for the null-terminated UTF-8 pattern at pat. The
        /// offset is converted back to an absolute address, so a match 0x20 bytes into a range
        /// starting at 0x1000 returns 0x1020. A miss returns zero, which callers must check before
        /// dereferencing.
        /// </summary>
        [UnmanagedCallersOnly(CallConvs = new[] { typeof(CallConvStdcall) })]
        public unsafe static nint FindPattern(nint pat, nint start, int len)
        {
            var scanner = new Scanner((byte*)start, len);
            PatternScanResult result = scanner.FindPattern(Marshal.PtrToStringUTF8(pat)!);

            if (!result.Found)
            {
                return nint.Zero;
            }

            return start + result.Offset;
        }
        #endregion
    }
}
