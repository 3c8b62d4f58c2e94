#!/usr/bin/env python3
"""Writes the fault recordings of line.txt (everything after its marker line): each fault on the
line Alpha-Beta as both ends' recorders sample it, from the line data of line.txt, two sources
behind their impedances and the fault's sequence networks (no shunt capacitance).
Run from this folder: python3 faults.py"""
import cmath, math

F, RATE = 50.0, 1000.0                          # Hz; samples per second
W = 2 * math.pi * F
# the line's sections from Alpha (S1, S2): km, z1 and z0 in ohm/km (from r1, l1 and r0, l0)
SECTIONS = [(12.0, 0.0625 + 1j * W * 0.00125, 0.25 + 1j * W * 0.004),
            (13.5, 0.1 + 1j * W * 0.0013, 0.3 + 1j * W * 0.0042)]
LENGTH = sum(s[0] for s in SECTIONS)
E_A = 110 / math.sqrt(3)                        # kV, source behind Alpha
E_B = E_A * cmath.exp(-1j * math.radians(10))   # Beta lags: load flows from Alpha to Beta
ZS_A1, ZS_A0, ZS_B1, ZS_B0 = 5j, 8j, 8j, 12j    # ohm, source impedances
SCALE = 0.5                                     # the channels' scale_factor in line.txt
A = cmath.exp(2j * math.pi / 3)
MARKER = "# ---- fault recordings, written by faults.py ----\n"


def parallel(x, y):
    return x * y / (x + y)


def along(x, zero=False):
    """The line's positive-sequence (or zero-sequence) impedance from Alpha to x km."""
    z, start = 0, 0
    for length, z1, z0 in SECTIONS:
        z += min(max(x - start, 0), length) * (z0 if zero else z1)
        start += length
    return z


def fault(kind, x, rf):
    """Sequence currents into the line and bus voltages at both ends (kA, kV): prefault, fault."""
    i_load = (E_A - E_B) / (ZS_A1 + along(LENGTH) + ZS_B1)
    v_pre = E_A - (ZS_A1 + along(x)) * i_load
    left1, right1 = ZS_A1 + along(x), ZS_B1 + along(LENGTH) - along(x)
    left0, right0 = ZS_A0 + along(x, True), ZS_B0 + along(LENGTH, True) - along(x, True)
    z1, z0 = parallel(left1, right1), parallel(left0, right0)
    if kind == "L1-E":
        f1 = f2 = f0 = v_pre / (2 * z1 + z0 + 3 * rf)
    else:                                       # L2-L3, referred to L1
        f1 = v_pre / (2 * z1 + rf)
        f2, f0 = -f1, 0
    ends = []
    for side, (near1, far1, near0, far0, zs1, zs0, e, load) in enumerate(
            [(left1, right1, left0, right0, ZS_A1, ZS_A0, E_A, i_load),
             (right1, left1, right0, left0, ZS_B1, ZS_B0, E_B, -i_load)]):
        i1 = load + f1 * far1 / (near1 + far1)
        i2 = f2 * far1 / (near1 + far1)
        i0 = f0 * far0 / (near0 + far0)
        pre = [(e - zs1 * load, load)]
        ends.append((pre, [(e - zs1 * i1, i1), (-zs1 * i2, i2), (-zs0 * i0, i0)]))
    return ends


def phases(s0, s1, s2):
    return [s0 + s1 + s2, s0 + A * A * s1 + A * s2, s0 + A * s1 + A * A * s2]


def waves(end, first, begin, end_time, count):
    """Samples of IL1-IL3 (A) and UL1-UL3 (kV) from first (s), fault from begin to end_time."""
    (pre,), ((v1, i1), (v2, i2), (v0, i0)) = end
    signals = [[] for _ in range(6)]
    for k in range(count):
        t = first + k / RATE
        if t < begin:
            u, i = phases(0, pre[0], 0), phases(0, pre[1], 0)
        elif t < end_time:
            u, i = phases(v0, v1, v2), phases(i0, i1, i2)
        else:                                   # both ends open: line dead
            u, i = [0] * 3, [0] * 3
        for p in range(3):
            signals[p].append(math.sqrt(2) * (i[p] * cmath.exp(1j * W * t)).real * 1000)
            signals[3 + p].append(math.sqrt(2) * (u[p] * cmath.exp(1j * W * t)).real)
    return signals


def recording(record, device, station, feeder, date, trigger, history, signals, event=0):
    hh, mm, ss = trigger
    text = "[recording]\nrecord_id = %d\ntime = %s %02d:%02d:%06.3f\ndevice_id = %d\nmv_writer = 1\n" \
        "substation_name = %s\nelement_name = %s\n" % (record, date, hh, mm, ss, device, station, feeder)
    if event:
        text += "event_id = %d\n" % event
    for n, values in enumerate(signals):
        current = n < 3
        step = 1.0 if current else 0.01          # A or kV per count: (max - min) / resolution
        text += "\n[channel_recording]\nrecord_id = %d\ndevice_id = %d\ndau_id = 1\nchn_id = %d\n" \
            "value_type = 1\nvalue_structure = 1\nchannel_name = %sL%d %s\nchannel_label = %sL%d\n" \
            "history = %d\nscanning_frequency = %d\nunit = %s\nresolution = 65534\n" \
            "max_value = %s\nmin_value = -%s\nphase = %d\nquantity = %d\n" % (
                record, device, n + 1, "IU"[n // 3], n % 3 + 1, station, "IU"[n // 3], n % 3 + 1,
                history, RATE, "A" if current else "kV", "32767" if current else "327.67",
                "32767" if current else "327.67", n % 3 + 1, 2 if current else 1)
        raw = [str(round(v / SCALE / step)) for v in values]
        for i in range(0, len(raw), 20):
            text += "values = " + " ".join(raw[i:i + 20]) + "\n"
    return text + "\n"


def pair(records, events, date, trigger_a, trigger_b, kind, x, rf, begin, duration, count=100, history=30):
    """Both ends of one fault (events: each recording's, 0 for none); times in s after the
    minute's start of trigger_a's hour:minute."""
    ends = fault(kind, x, rf)
    first_a, first_b = trigger_a[2] - history / RATE, trigger_b[2] - history / RATE
    text = "# %s at %g km from Alpha, fault resistance %g ohm, from %.4f s for %g s\n" % (
        kind, x, rf, begin, duration)
    for event, trigger in zip(events, (trigger_a, trigger_b)):
        if event:
            text += "[event]\nevent_id = %d\ntime = %s %02d:%02d:%06.3f\n\n" % ((event, date) + trigger)
    text += recording(records[0], 1, "Alpha", "Feeder A1", date, trigger_a, history,
                      waves(ends[0], first_a, begin, begin + duration, count), events[0])
    text += recording(records[1], 2, "Beta", "Feeder B1", date, trigger_b, history,
                      waves(ends[1], first_b, begin, begin + duration, count), events[1])
    return text


def short_pair():
    """Four samples a channel: too few for the diagnosis."""
    text = "# Both ends of a recording too short to be evaluated\n"
    text += "[event]\nevent_id = 10\ntime = 15.03.2021 09:00:00.000\n\n"
    for record, device, station, trigger, event in [(60, 1, "Alpha", 0.0, 10), (70, 2, "Beta", 0.005, 0)]:
        signals = [[10, 20, -10, -20]] * 6
        text += recording(record, device, station, "Feeder %s1" % station[0], "15.03.2021", (9, 0, trigger), 2,
                          signals, event)
    return text


with open("line.txt") as f:
    head = f.read().split(MARKER)[0]
with open("line.txt", "w") as f:
    f.write(head + MARKER)
    f.write(pair((10, 20), (8, 0), "12.03.2021", (8, 15, 30.250), (8, 15, 30.255), "L1-E", 9.0, 5.0, 30.2503, 0.06))
    f.write(pair((40, 50), (9, 11), "13.03.2021", (11, 2, 7.500), (11, 2, 7.502), "L2-L3", 17.0, 1.0, 7.5006, 0.05))
    f.write(short_pair())
