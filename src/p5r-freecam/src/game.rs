//! The game's structures as the freecam reads them.
use std::ffi::c_char;

/// An entry of the game's update list.
#[repr(C)]
pub struct Task {
    pub name: *const c_char,
    /// `extern "C" fn(*mut Task, f32) -> u64`, called through the game's code at that address.
    pub update: usize,
    pub work: *mut u8,
    pub prev: *mut Task,
    pub next: *mut Task,
}

#[repr(C)]
pub struct Camera {
    /// Row-major world-to-view matrix.
    pub view: [f32; 16],
    pub fovy: f32,
    pub roll: f32,
}

/// The pad as the platform global holds it.
#[repr(C)]
pub struct Platform {
    pub hold: u32,
    /// Buttons pressed this frame.
    pub press: u32,
    pub lx: i16,
    pub ly: i16,
    pub rx: i16,
    pub ry: i16,
}

/// An entry of a table of named functions (event commands, field procs), ended by a null name.
#[repr(C)]
pub struct Named {
    pub name: *const c_char,
    pub exec: usize,
}

pub const TOGGLE: u32 = 1;
pub const RISE: u32 = 2;
pub const SINK: u32 = 4;
pub const ROLL_LEFT: u32 = 8;
pub const ROLL_RIGHT: u32 = 0x10;

/// The names of the panel tasks, in the order of `crate::PANEL_HOOKS`.
pub const PANELS: [&str; 6] = [
    "fldPanelMap",
    "dateDraw",
    "missionDraw",
    "btlPartyPanel",
    "fldRoadmap",
    "fldPanelTip",
];
