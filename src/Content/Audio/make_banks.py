#!/usr/bin/env python3
"""Writes the placeholder XACT banks for Car Washer: CarWasher.xgs, CarWasher.xwb, CarWasher.xsb.

The XACT project (the game's real sounds) is missing, so every cue the code plays gets one silent
16-bit mono PCM wave. SoundManager loads these files with MonoGame's AudioEngine, WaveBank and
SoundBank. Cues are in the "Default" category (SoundManager's effects volume) and the music in
"Music" (its music volume). The tool sounds the player pauses and resumes, and the music, loop.

Run from anywhere: python3 make_banks.py (writes next to this script). The layout is the one
MonoGame 3.8.3 reads; everything is little-endian with no padding.
"""
import os
import struct

BANK_NAME = b"CarWasher"
SAMPLE_RATE = 22050
SILENCE_SECONDS = 0.25

# Index into CATEGORIES; XACT projects always hold Global, Default and Music.
CATEGORIES = ["Global", "Default", "Music"]
DEFAULT, MUSIC = 1, 2

# Sound effects played once (PlayCue, or GetCue and Play).
EFFECTS = [
    "AcidHiss", "AudienceCheering", "BlowDartThwack", "BlowingWind", "C4Beep", "CarDrivingBy",
    "CarHorn", "Cheerleaders", "CloneNinjaPop", "ElectricNinjaAttack", "FallingThud",
    "FlameDouse", "FlameFwoosh", "FlyingProjectile", "GetCash", "Giant Frog - Croak",
    "Giant Frog - Shoot and Snag", "Giant Frog - Spit and Splat", "HurtGrunt001",
    "HurtGrunt002", "HurtGrunt004", "Idea", "Mean Dog Bark", "MudSplat", "NinjaScream",
    "NinjaTeleport", "Pickpocket", "PidgeonAttack", "PidgeonFlyover", "Pirate - Old Gun Firing",
    "Pirate - Yar!", "SmallExplosion", "Sticky Splat", "SwordSlash", "SwordUnsheath",
    "Vending Machine Thunk",
]
# Tool sounds the player pauses and resumes (Player.LoadSound): they loop until stopped.
LOOPING_EFFECTS = ["HoseRunning", "PolishingSound", "Sponge", "SprayBottle"]
# Music (PlayMusic): loops until the next track stops it.
MUSIC_TRACKS = ["IntenseGameplay01", "IntenseGameplay02", "MenuTheme", "NormalGameplay01",
                "NormalGameplay02"]

VOLUME_0DB = 0xB4  # XACT's volume byte for full volume
LOOP_FOREVER = 255


def name64(name):
    return name.ljust(64, b"\0")


def write_xgs(path):
    count = len(CATEGORIES)
    categories = b""
    for index, name in enumerate(CATEGORIES):
        parent = 0xFFFF if index == 0 else 0
        visibility = 3 if index == MUSIC else 2  # 1 background music, 2 public
        categories += struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, parent, VOLUME_0DB, visibility)
    names = b"".join(name.encode("ascii") + b"\0" for name in CATEGORIES)
    categories_offset = 77
    names_offset = categories_offset + len(categories)
    header = b"XGSF" + struct.pack("<HHHIIB", 46, 42, 0, 0, 0, 1)
    header += struct.pack("<7H", count, 0, 0, 0, 0, 0, 0)
    header += struct.pack("<11I", categories_offset, 0, 0, 0, 0, 0, names_offset, 0, 0, 0, 0)
    assert len(header) == 77
    with open(path, "wb") as f:
        f.write(header + categories + names)


def write_xwb(path):
    samples = int(SAMPLE_RATE * SILENCE_SECONDS)
    wave = b"\0\0" * samples
    # codec PCM (0), 1 channel, rate, block align 2, 16-bit
    wave_format = (0 | (1 << 2) | (SAMPLE_RATE << 5) | (2 << 23) | (1 << 31))
    entries = struct.pack("<6I", samples << 4, wave_format, 0, len(wave), 0, 0)
    bank_data = struct.pack("<II", 0, 1) + name64(BANK_NAME)
    bank_data += struct.pack("<IIIIQ", 24, 64, 4, 0, 0)
    assert len(bank_data) == 96
    data_offset = 52
    entries_offset = data_offset + len(bank_data)
    wave_offset = entries_offset + len(entries)
    header = b"WBND" + struct.pack("<ii", 46, 44)
    header += struct.pack("<10I", data_offset, len(bank_data), entries_offset, len(entries),
                          0, 0, 0, 0, wave_offset, len(wave))
    assert len(header) == 52
    with open(path, "wb") as f:
        f.write(header + bank_data + entries + wave)


def one_wave_sound(category):
    # flags 0, category, volume, pitch, priority, unused, wave index 0, wave bank 0
    return struct.pack("<BHBhBHHB", 0, category, VOLUME_0DB, 0, 0, 0, 0, 0)


def looping_sound(category, offset):
    # A complex sound with one clip whose single event plays wave 0 of bank 0 forever.
    header = struct.pack("<BHBhBHB", 1, category, VOLUME_0DB, 0, 0, 0, 1)
    events_offset = offset + len(header) + 9
    clip = struct.pack("<BIHH", VOLUME_0DB, events_offset, 0, 0)
    play_wave = struct.pack("<BBHBBHH", 0, 0, 0, 0, LOOP_FOREVER, 0, 0)
    events = struct.pack("<BIH", 1, 1, 0) + play_wave  # one event: PlayWave (id 1) at time 0
    return header + clip + events


def write_xsb(path):
    cues = [(name, DEFAULT, False) for name in EFFECTS]
    cues += [(name, DEFAULT, True) for name in LOOPING_EFFECTS]
    cues += [(name, MUSIC, True) for name in MUSIC_TRACKS]
    count = len(cues)
    names = b"".join(name.encode("ascii") + b"\0" for name, _, _ in cues)

    wave_bank_names_offset = 138
    simple_cues_offset = wave_bank_names_offset + 64
    names_offset = simple_cues_offset + 5 * count
    sounds_offset = names_offset + len(names)

    sounds = b""
    simple_cues = b""
    for name, category, loops in cues:
        offset = sounds_offset + len(sounds)
        simple_cues += struct.pack("<BI", 0, offset)
        sounds += looping_sound(category, offset) if loops else one_wave_sound(category)

    header = b"SDBK" + struct.pack("<HHHIIB", 46, 43, 0, 0, 0, 1)
    header += struct.pack("<HHHHBHHH", count, 0, 0xFFFF, count, 1, count, len(names), 0)
    header += struct.pack("<10I", simple_cues_offset, 0, names_offset, 0, 0, 0,
                          wave_bank_names_offset, 0, 0, sounds_offset)
    header += name64(BANK_NAME)
    assert len(header) == 138
    with open(path, "wb") as f:
        f.write(header + name64(BANK_NAME) + simple_cues + names + sounds)


if __name__ == "__main__":
    folder = os.path.dirname(os.path.abspath(__file__))
    write_xgs(os.path.join(folder, "CarWasher.xgs"))
    write_xwb(os.path.join(folder, "CarWasher.xwb"))
    write_xsb(os.path.join(folder, "CarWasher.xsb"))
