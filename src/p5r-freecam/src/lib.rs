//! p5r_freecam: the native side of P5R Freecam. The mod's C# side hands it the loader's services,
//! the game's originals and the callbacks that hook the game; it resolves the game's functions and
//! globals, creates the freecam and decides what each hooked function does.
#![allow(non_snake_case)]

mod freecam;
mod game;

use freecam::active;
use game::{Camera, Named, Task};
use std::ffi::{c_char, c_void, CStr};
use std::marker::PhantomData;
use std::ptr::{null_mut, read_unaligned};
use std::sync::atomic::{AtomicUsize, Ordering::Relaxed};
use std::sync::Mutex;

pub const WHITE: u32 = 0xFFFF_FFFF;
const RED: u32 = 0xFFFF_0000;

/// The project's own signature of the battle camera update.
const BTL_CAMERA_UPDATE: &CStr = c"48 8B C4 48 89 58 08 48 89 70 10 57 48 81 EC ?? ?? 00 00 0F 29 70 E8";

/// A callback or address handed over by the C# side.
pub struct Slot<T>(AtomicUsize, PhantomData<T>);

impl<T: Copy> Slot<T> {
    const fn new() -> Self {
        Slot(AtomicUsize::new(0), PhantomData)
    }

    fn set(&self, value: T) {
        self.0.store(unsafe { std::mem::transmute_copy(&value) }, Relaxed)
    }

    pub fn get(&self) -> Option<T> {
        match self.0.load(Relaxed) {
            0 => None,
            value => Some(unsafe { std::mem::transmute_copy(&value) }),
        }
    }
}

macro_rules! slots {
    ($($export:ident => $slot:ident: $ty:ty;)*) => {$(
        pub static $slot: Slot<$ty> = Slot::new();

        #[no_mangle]
        pub extern "C" fn $export(cb: $ty) {
            $slot.set(cb)
        }
    )*};
}

type Write = extern "C" fn(*const u8, isize, i32, i32, u8);
type User = extern "C" fn(usize);
type Exec = extern "C" fn(*mut u8) -> bool;
type Update = extern "C" fn(*mut u8, f32) -> u64;
type Step = extern "C" fn(*mut u8, f32);
type Fun = extern "C" fn(usize, usize, usize, usize, usize, usize, usize, usize, usize);

slots! {
    set_reloaded_logger_write => LOGGER_WRITE: Write;
    set_reloaded_logger_write_line => LOGGER_WRITE_LINE: Write;
    set_get_directory_for_mod => GET_DIRECTORY_FOR_MOD: extern "C" fn() -> *mut u16;
    set_get_config_directory => GET_CONFIG_DIRECTORY: extern "C" fn() -> *mut u16;
    set_free_csharp_string => FREE_CSHARP_STRING: extern "C" fn(*mut u16);
    set_find_pattern => FIND_PATTERN: extern "C" fn(*const c_char, *const u8, i32) -> *mut u8;

    __HOOK_SET_TITLE_RES_PROC_LOOP => ORIG_TITLE_RES_PROC_LOOP: extern "C" fn(*mut u8) -> u64;
    __HOOK_SET_FUN_141475500 => ORIG_FUN_141475500: Fun;
    __HOOK_SET_EVENT_COMMAND_TYPES_HOOK => ORIG_EVENT_COMMAND_TYPES_HOOK: usize;
    __HOOK_SET_EVTSTATELOOP => ORIG_EVTSTATELOOP: Update;
    __HOOK_SET_CAMERA_MOVE_DIRECT_FUNC_1_0 => ORIG_CAMERA_MOVE_DIRECT: Exec;
    __HOOK_SET_CAMERA_SET_ASSET_FUNC_1_0 => ORIG_CAMERA_SET_ASSET: Exec;
    __HOOK_SET_CAMERA_SET_DIRECT_FUNC_1_0 => ORIG_CAMERA_SET_DIRECT: Exec;
    __HOOK_SET_CAMERA_SHAKE_FUNC_1_0 => ORIG_CAMERA_SHAKE: Exec;
    __HOOK_SET_CAMERA_SET_FIELD_FUNC_1_0 => ORIG_CAMERA_SET_FIELD: Exec;
    __USER_SET_CAMERA_MOVE_DIRECT_FUNC_1_0 => USER_CAMERA_MOVE_DIRECT: User;
    __USER_SET_CAMERA_SET_ASSET_FUNC_1_0 => USER_CAMERA_SET_ASSET: User;
    __USER_SET_CAMERA_SET_DIRECT_FUNC_1_0 => USER_CAMERA_SET_DIRECT: User;
    __USER_SET_CAMERA_SHAKE_FUNC_1_0 => USER_CAMERA_SHAKE: User;
    __USER_SET_CAMERA_SET_FIELD_FUNC_1_0 => USER_CAMERA_SET_FIELD: User;

    __HOOK_SET_GFD_PLATFORM_HOOK => ORIG_GFD_PLATFORM_HOOK: usize;
    __HOOK_SET_FLD_PROC_TABLE => ORIG_FLD_PROC_TABLE: usize;
    __HOOK_SET_FLDPCMOVEUPDATE => ORIG_FLDPCMOVEUPDATE: Step;
    __HOOK_SET_GFDCAMERASETFOVY => ORIG_GFDCAMERASETFOVY: Step;
    __HOOK_SET_WHOLEEXEC => ORIG_WHOLEEXEC: Exec;
    __HOOK_SET_SAVEEXEC => ORIG_SAVEEXEC: Exec;
    __HOOK_SET_LOGEXEC => ORIG_LOGEXEC: Exec;
    __HOOK_SET_CAMPEXEC => ORIG_CAMPEXEC: Exec;
    __USER_SET_WHOLEEXEC => USER_WHOLEEXEC: User;
    __USER_SET_SAVEEXEC => USER_SAVEEXEC: User;
    __USER_SET_LOGEXEC => USER_LOGEXEC: User;
    __USER_SET_CAMPEXEC => USER_CAMPEXEC: User;
    __HOOK_SET_FLDPANELMAPUPDATE => ORIG_FLDPANELMAPUPDATE: Update;
    __HOOK_SET_DATEDRAWUPDATE => ORIG_DATEDRAWUPDATE: Update;
    __HOOK_SET_MISSIONDRAWUPDATE => ORIG_MISSIONDRAWUPDATE: Update;
    __HOOK_SET_BTLPARTYPANELUPDATE => ORIG_BTLPARTYPANELUPDATE: Update;
    __HOOK_SET_FLDROADMAPUPDATE => ORIG_FLDROADMAPUPDATE: Update;
    __HOOK_SET_FLDPANELTIPUPDATE => ORIG_FLDPANELTIPUPDATE: Update;
    __USER_SET_FLDPANELMAPUPDATE => USER_FLDPANELMAPUPDATE: User;
    __USER_SET_DATEDRAWUPDATE => USER_DATEDRAWUPDATE: User;
    __USER_SET_MISSIONDRAWUPDATE => USER_MISSIONDRAWUPDATE: User;
    __USER_SET_BTLPARTYPANELUPDATE => USER_BTLPARTYPANELUPDATE: User;
    __USER_SET_FLDROADMAPUPDATE => USER_FLDROADMAPUPDATE: User;
    __USER_SET_FLDPANELTIPUPDATE => USER_FLDPANELTIPUPDATE: User;

    __HOOK_SET_BTL_CAMERA_UPDATE => ORIG_BTL_CAMERA_UPDATE: extern "C" fn(*mut u8, *mut u8, f32);
    __USER_SET_BTL_CAMERA_UPDATE => USER_BTL_CAMERA_UPDATE: User;
}

/// The hooks of the panel tasks, in the order of `game::PANELS`.
pub static PANEL_HOOKS: [&Slot<User>; 6] = [
    &USER_FLDPANELMAPUPDATE,
    &USER_DATEDRAWUPDATE,
    &USER_MISSIONDRAWUPDATE,
    &USER_BTLPARTYPANELUPDATE,
    &USER_FLDROADMAPUPDATE,
    &USER_FLDPANELTIPUPDATE,
];

/// Writes a line to the Reloaded log, after the mod's prefix.
pub fn log(message: &str, color: u32) {
    if let Some(write_line) = LOGGER_WRITE_LINE.get() {
        write_line(message.as_ptr(), message.len() as isize, color as i32, 0, 1);
    }
}

// The main module (the game's executable): its base and its loaded segments.
static BASE: AtomicUsize = AtomicUsize::new(0);
static SEGMENTS: Mutex<Vec<(usize, usize)>> = Mutex::new(Vec::new());

#[repr(C)]
struct DlPhdrInfo {
    addr: usize,
    name: *const c_char,
    phdr: *const ProgramHeader,
    phnum: u16,
}

#[repr(C)]
struct ProgramHeader {
    kind: u32,
    flags: u32,
    offset: u64,
    vaddr: u64,
    paddr: u64,
    filesz: u64,
    memsz: u64,
    align: u64,
}

extern "C" {
    fn dl_iterate_phdr(
        cb: unsafe extern "C" fn(*mut DlPhdrInfo, usize, *mut c_void) -> i32,
        data: *mut c_void,
    ) -> i32;
}

unsafe extern "C" fn record_main_module(info: *mut DlPhdrInfo, _: usize, _: *mut c_void) -> i32 {
    let info = &*info;
    BASE.store(info.addr, Relaxed);
    let mut segments = SEGMENTS.lock().unwrap();
    for i in 0..info.phnum as usize {
        let header = &*info.phdr.add(i);
        if header.kind == 1 {
            segments.push((info.addr + header.vaddr as usize, header.memsz as usize));
        }
    }
    1
}

#[no_mangle]
pub extern "C" fn set_current_process() {
    unsafe { dl_iterate_phdr(record_main_module, null_mut()) };
}

fn at(ofs: usize) -> *mut u8 {
    match BASE.load(Relaxed) {
        0 => null_mut(),
        base => (base + ofs) as *mut u8,
    }
}

/// The function at `p`, following a jump thunk (E9 rel32 / EB rel8) there.
unsafe fn function_at(p: *mut u8) -> *mut u8 {
    match p.as_ref() {
        Some(0xE9) => p.add(5).offset(read_unaligned(p.add(1) as *const i32) as isize),
        Some(0xEB) => p.add(2).offset(*(p.add(1) as *const i8) as isize),
        _ => p,
    }
}

/// The global that the 7-byte RIP-relative `lea` at `p` loads.
unsafe fn lea_target(p: *mut u8) -> *mut u8 {
    if p.is_null() {
        return p;
    }
    p.add(7).offset(read_unaligned(p.add(3) as *const i32) as isize)
}

/// Hooks the functions of a named table whose names are given.
unsafe fn hook_named(table: *mut u8, hooks: &[(&str, &Slot<User>)]) {
    let mut entry = table as *const Named;
    while !entry.is_null() && !(*entry).name.is_null() {
        let name = CStr::from_ptr((*entry).name).to_bytes();
        for (_, user) in hooks.iter().filter(|(n, _)| n.as_bytes() == name) {
            if let Some(hook) = user.get() {
                hook((*entry).exec);
            }
        }
        entry = entry.add(1);
    }
}

#[no_mangle]
pub unsafe extern "C" fn setTITLE_RES_PROC_LOOP(ofs: usize) -> *mut u8 {
    function_at(at(ofs))
}

#[no_mangle]
pub unsafe extern "C" fn setFUN_141475500(ofs: usize) -> *mut u8 {
    function_at(at(ofs))
}

#[no_mangle]
pub unsafe extern "C" fn set_evt_state_loop(ofs: usize) -> *mut u8 {
    function_at(at(ofs))
}

#[no_mangle]
pub unsafe extern "C" fn setfldPCMoveUpdate(ofs: usize) -> *mut u8 {
    function_at(at(ofs))
}

#[no_mangle]
pub unsafe extern "C" fn setGfdCameraSetFovy(ofs: usize) -> *mut u8 {
    function_at(at(ofs))
}

#[no_mangle]
pub unsafe extern "C" fn set_event_command_name(ofs: usize) -> *mut u8 {
    let table = lea_target(at(ofs));
    hook_named(
        table,
        &[
            ("CameraMoveDirect", &USER_CAMERA_MOVE_DIRECT),
            ("CameraSetAsset", &USER_CAMERA_SET_ASSET),
            ("CameraSetDirect", &USER_CAMERA_SET_DIRECT),
            ("CameraShake", &USER_CAMERA_SHAKE),
            ("CameraSetField", &USER_CAMERA_SET_FIELD),
        ],
    );
    table
}

#[no_mangle]
pub unsafe extern "C" fn setGfdPlatformHook(ofs: usize) -> *mut u8 {
    lea_target(at(ofs))
}

#[no_mangle]
pub unsafe extern "C" fn setfldProcTable(ofs: usize) -> *mut u8 {
    let table = lea_target(at(ofs));
    hook_named(
        table,
        &[
            ("whole", &USER_WHOLEEXEC),
            ("save", &USER_SAVEEXEC),
            ("log", &USER_LOGEXEC),
            ("camp", &USER_CAMPEXEC),
        ],
    );
    table
}

/// Finds the battle camera update in the main module's segments and hooks it.
#[no_mangle]
pub extern "C" fn setup_battle_hooks() {
    let find = FIND_PATTERN.get();
    let found = SEGMENTS.lock().unwrap().iter().find_map(|&(start, len)| {
        let p = find?(BTL_CAMERA_UPDATE.as_ptr(), start as *const u8, len as i32);
        (!p.is_null()).then_some(p)
    });
    match (found, USER_BTL_CAMERA_UPDATE.get()) {
        (Some(addr), Some(hook)) => hook(addr as usize),
        _ => log("Couldn't find btl_camera_update, the battle camera won't follow the freecam", RED),
    }
}

/// Hooks that run their original while the freecam is off, and do what is given while it is on.
macro_rules! gated {
    ($($name:ident($($arg:ident: $ty:ty),*) -> $ret:ty = $orig:ident, |$cam:ident| $on:expr;)*) => {$(
        #[no_mangle]
        pub unsafe extern "C" fn $name($($arg: $ty),*) -> $ret {
            match active() {
                Some($cam) => $on,
                None => $orig.get().unwrap()($($arg),*),
            }
        }
    )*};
}

gated! {
    FUN_141475500(a: usize, b: usize, c: usize, d: usize, e: usize, f: usize, g: usize, h: usize, i: usize) -> () = ORIG_FUN_141475500, |_cam| ();
    camera_move_direct_func_1_0(p_work: *mut u8) -> bool = ORIG_CAMERA_MOVE_DIRECT, |_cam| true;
    camera_set_asset_func_1_0(p_work: *mut u8) -> bool = ORIG_CAMERA_SET_ASSET, |_cam| true;
    camera_set_direct_func_1_0(p_work: *mut u8) -> bool = ORIG_CAMERA_SET_DIRECT, |_cam| true;
    camera_shake_func_1_0(p_work: *mut u8) -> bool = ORIG_CAMERA_SHAKE, |_cam| true;
    camera_set_field_func_1_0(p_work: *mut u8) -> bool = ORIG_CAMERA_SET_FIELD, |_cam| true;
    fldPCMoveUpdate(p_task: *mut u8, delta: f32) -> () = ORIG_FLDPCMOVEUPDATE, |_cam| ();
    gfdCameraSetFovy(p_camera: *mut u8, fovy: f32) -> () = ORIG_GFDCAMERASETFOVY, |cam| cam.show_on(p_camera as *mut Camera);
    wholeExec(p_fldmain: *mut u8) -> bool = ORIG_WHOLEEXEC, |_cam| false;
    saveExec(p_fldmain: *mut u8) -> bool = ORIG_SAVEEXEC, |_cam| false;
    logExec(p_fldmain: *mut u8) -> bool = ORIG_LOGEXEC, |_cam| false;
    campExec(p_fldmain: *mut u8) -> bool = ORIG_CAMPEXEC, |_cam| false;
    fldPanelMapUpdate(p_this: *mut u8, delta: f32) -> u64 = ORIG_FLDPANELMAPUPDATE, |_cam| 0;
    dateDrawUpdate(p_this: *mut u8, delta: f32) -> u64 = ORIG_DATEDRAWUPDATE, |_cam| 0;
    missionDrawUpdate(p_this: *mut u8, delta: f32) -> u64 = ORIG_MISSIONDRAWUPDATE, |_cam| 0;
    btlPartyPanelUpdate(p_this: *mut u8, delta: f32) -> u64 = ORIG_BTLPARTYPANELUPDATE, |_cam| 0;
    fldRoadmapUpdate(p_this: *mut u8, delta: f32) -> u64 = ORIG_FLDROADMAPUPDATE, |_cam| 0;
    fldPanelTipUpdate(p_this: *mut u8, delta: f32) -> u64 = ORIG_FLDPANELTIPUPDATE, |_cam| 0;
    btl_camera_update(p_this: *mut u8, p_pkg: *mut u8, delta: f32) -> () = ORIG_BTL_CAMERA_UPDATE,
        |cam| cam.show_on(*(p_this.add(8) as *mut *mut Camera));
}

/// Creates the freecam on its first call; the title loop runs on.
#[no_mangle]
pub unsafe extern "C" fn TITLE_RES_PROC_LOOP(p_task: *mut u8) -> u64 {
    freecam::create_once(p_task as *mut Task);
    ORIG_TITLE_RES_PROC_LOOP.get().unwrap()(p_task)
}

/// Runs the event, then gives the event camera the freecam's view while it is on.
#[no_mangle]
pub unsafe extern "C" fn EvtStateLoop(p_task: *mut u8, delta: f32) -> u64 {
    let result = ORIG_EVTSTATELOOP.get().unwrap()(p_task, delta);
    if let Some(cam) = active() {
        cam.show_on(*((*(p_task as *mut Task)).work as *mut *mut Camera));
    }
    result
}

#[cfg(test)]
mod tests {
    use super::*;

    #[test]
    fn resolvers_follow_jump_thunks_and_rip_relative_leas() {
        let mut code = [0u8; 64];
        let p = code.as_mut_ptr();
        unsafe {
            code[..5].copy_from_slice(&[0xE9, 27, 0, 0, 0]);
            assert_eq!(function_at(p), p.add(32));
            code[..2].copy_from_slice(&[0xEB, 0xFE]);
            assert_eq!(function_at(p), p);
            code[8] = 0x48;
            assert_eq!(function_at(p.add(8)), p.add(8));
            code[..7].copy_from_slice(&[0x48, 0x8D, 0x0D, 0xF9, 0xFF, 0xFF, 0xFF]);
            assert_eq!(lea_target(p), p);
        }
    }
}
