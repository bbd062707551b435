//! The freecam: a task in the game's update list that flies a camera by the pad.
use crate::game::*;
use crate::{log, ORIG_GFD_PLATFORM_HOOK, PANEL_HOOKS, WHITE};
use std::ffi::CStr;
use std::ptr::null_mut;
use std::sync::atomic::{AtomicPtr, Ordering::Relaxed};

const TURN: f32 = 0.05;
const SPEED: f32 = 0.1;
const ROLL: f32 = 0.02;

static FREECAM: AtomicPtr<Freecam> = AtomicPtr::new(null_mut());

#[derive(Default)]
pub struct Freecam {
    pub on: bool,
    pub pos: [f32; 3],
    pub pan: f32,
    pub pitch: f32,
    pub roll: f32,
    hooked: [bool; 6],
}

/// The freecam while it is on.
pub fn active() -> Option<&'static Freecam> {
    unsafe { FREECAM.load(Relaxed).as_ref() }.filter(|cam| cam.on)
}

/// Creates the freecam, once, as a task linked into the update list right after `after`.
pub unsafe fn create_once(after: *mut Task) {
    if !FREECAM.load(Relaxed).is_null() {
        return;
    }
    let cam = Box::into_raw(Box::default());
    let task = Box::into_raw(Box::new(Task {
        name: c"P5R Freecam".as_ptr(),
        update: tick as extern "C" fn(*mut Task, f32) -> u64 as usize,
        work: cam as *mut u8,
        prev: after,
        next: (*after).next,
    }));
    if !(*after).next.is_null() {
        (*(*after).next).prev = task;
    }
    (*after).next = task;
    FREECAM.store(cam, Relaxed);
    log("Freecam created", WHITE);
}

extern "C" fn tick(task: *mut Task, _delta: f32) -> u64 {
    unsafe {
        let cam = &mut *((*task).work as *mut Freecam);
        cam.hook_panels(task);
        if let Some(pad) = ORIG_GFD_PLATFORM_HOOK.get() {
            let pad = &*(pad as *const Platform);
            if pad.press & TOGGLE != 0 {
                cam.on = !cam.on;
                log(if cam.on { "Freecam on" } else { "Freecam off" }, WHITE);
            }
            if cam.on {
                cam.fly(pad);
            }
        }
    }
    0
}

fn dot(a: [f32; 3], b: [f32; 3]) -> f32 {
    a[0] * b[0] + a[1] * b[1] + a[2] * b[2]
}

fn cross(a: [f32; 3], b: [f32; 3]) -> [f32; 3] {
    [
        a[1] * b[2] - a[2] * b[1],
        a[2] * b[0] - a[0] * b[2],
        a[0] * b[1] - a[1] * b[0],
    ]
}

impl Freecam {
    /// Hooks the update of each panel task in the list that isn't hooked yet.
    unsafe fn hook_panels(&mut self, mut task: *mut Task) {
        while !(*task).prev.is_null() {
            task = (*task).prev;
        }
        while !task.is_null() {
            let name = CStr::from_ptr((*task).name).to_bytes();
            if let Some(i) = PANELS.iter().position(|p| p.as_bytes() == name) {
                if let (false, Some(hook)) = (self.hooked[i], PANEL_HOOKS[i].get()) {
                    hook((*task).update);
                    self.hooked[i] = true;
                }
            }
            task = (*task).next;
        }
    }

    fn fly(&mut self, pad: &Platform) {
        let axis = |v: i16| v as f32 / 32767.0;
        let held = |a: u32, b: u32| (pad.hold & a != 0) as i32 as f32 - (pad.hold & b != 0) as i32 as f32;
        self.pan += axis(pad.rx) * TURN;
        self.pitch = (self.pitch + axis(pad.ry) * TURN).clamp(-1.5, 1.5);
        let (forward, right) = (self.forward(), [self.pan.cos(), 0.0, self.pan.sin()]);
        for i in 0..3 {
            self.pos[i] += (forward[i] * axis(pad.ly) + right[i] * axis(pad.lx)) * SPEED;
        }
        self.pos[1] += held(RISE, SINK) * SPEED;
        self.roll += held(ROLL_RIGHT, ROLL_LEFT) * ROLL;
    }

    fn forward(&self) -> [f32; 3] {
        let (pan, pitch) = (self.pan, self.pitch);
        [pan.sin() * pitch.cos(), pitch.sin(), -pan.cos() * pitch.cos()]
    }

    /// Right-handed look-at from the position along pan and pitch, up +Y; row-major world-to-view.
    pub fn view(&self) -> [f32; 16] {
        let f = self.forward();
        let z = [-f[0], -f[1], -f[2]];
        let x = cross([0.0, 1.0, 0.0], z);
        let len = dot(x, x).sqrt();
        let x = [x[0] / len, x[1] / len, x[2] / len];
        let y = cross(z, x);
        let e = self.pos;
        #[rustfmt::skip]
        let view = [
            x[0], x[1], x[2], -dot(x, e),
            y[0], y[1], y[2], -dot(y, e),
            z[0], z[1], z[2], -dot(z, e),
            0.0, 0.0, 0.0, 1.0,
        ];
        view
    }

    /// Gives the camera the freecam's view and roll.
    pub unsafe fn show_on(&self, camera: *mut Camera) {
        (*camera).view = self.view();
        (*camera).roll = self.roll;
    }
}

#[cfg(test)]
mod tests {
    use super::*;

    #[test]
    fn view_looks_from_the_position_along_pan() {
        let cam = Freecam { pos: [1.0, 2.0, 3.0], pan: std::f32::consts::FRAC_PI_2, ..Default::default() };
        #[rustfmt::skip]
        let expected = [
            0.0, 0.0, 1.0, -3.0,
            0.0, 1.0, 0.0, -2.0,
            -1.0, 0.0, 0.0, 1.0,
            0.0, 0.0, 0.0, 1.0,
        ];
        for (got, want) in cam.view().iter().zip(expected) {
            assert!((got - want).abs() < 1e-5, "{:?}", cam.view());
        }
    }
}
