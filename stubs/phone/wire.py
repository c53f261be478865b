# Stands in for the phone daemon's wire formats: the frame around each message, the WD DataTable
# payload (little-endian ints, length-prefixed cells) and the few protobuf messages of the
# backup/restore service, encoded and decoded by hand.
import struct

FINISH = b"^"


def frame(payload):
    """[int32 big-endian payload+5][payload]['^']"""
    return struct.pack(">i", len(payload) + 5) + payload + b"^"


def read_frame(sock):
    """One frame's payload, or None when the peer closed."""
    head = _recv(sock, 4)
    if head is None:
        return None
    n = struct.unpack(">i", head)[0]
    if n <= 4:
        return None
    body = _recv(sock, n - 4)
    if body is None or body[-1:] != b"^":
        return None
    return body[:-1]


def _recv(sock, n):
    buf = b""
    while len(buf) < n:
        b = sock.recv(n - len(buf))
        if not b:
            return None
        buf += b
    return buf


def cell(v):
    if v is None:
        return struct.pack("<i", -1)
    if isinstance(v, (bytes, bytearray, memoryview)):
        v = bytes(v)
    else:
        if isinstance(v, bool):
            v = "True" if v else "False"
        v = str(v).encode("utf-8")
    return struct.pack("<i", len(v)) + v


def table(msg_id, typ, rows, cols=None):
    """Reply DataTable: msgId, type, row, col, then the cells row by row."""
    if cols is None:
        cols = len(rows[0]) if rows else 0
    out = [struct.pack("<iiii", msg_id, typ, len(rows), cols)]
    for r in rows:
        for i in range(cols):
            out.append(cell(r[i] if i < len(r) else None))
    return b"".join(out)


def error(msg_id, kind, message):
    return table(msg_id, -1, [[kind, message]])


class Reader:
    def __init__(self, data, pos=0):
        self.d, self.p = data, pos

    def int(self):
        v = struct.unpack_from("<i", self.d, self.p)[0]
        self.p += 4
        return v

    def raw(self):
        n = self.int()
        if n < 0:
            return None
        v = self.d[self.p:self.p + n]
        self.p += n
        return v

    def str(self):
        v = self.raw()
        return None if v is None else v.decode("utf-8", "replace")


def parse_request(payload):
    """msgId, type, row, col and the row*col raw cells of a request DataTable."""
    r = Reader(payload)
    msg_id, typ, row, col = r.int(), r.int(), r.int(), r.int()
    cells = []
    for _ in range(max(row, 0) * max(col, 0)):
        if r.p + 4 > len(payload):
            break
        cells.append(r.raw())
    return msg_id, typ, row, col, cells


def sub_table(raw):
    """A nested (type=1,row,col) table as a list of rows of raw cells; None for a null field."""
    if raw is None or len(raw) < 12:
        return None
    r = Reader(raw)
    r.int()
    row, col = r.int(), r.int()
    return [[r.raw() for _ in range(col)] for _ in range(row)]


def sub_list(raw):
    """A nested string[] (1 row, n columns)."""
    t = sub_table(raw)
    if t is None:
        return None
    return [None if c is None else c.decode("utf-8", "replace") for c in (t[0] if t else [])]


def text(raw):
    return None if raw is None else raw.decode("utf-8", "replace")


# ---- protobuf (proto2, by hand) ----

def varint(n):
    n &= 0xFFFFFFFFFFFFFFFF
    out = b""
    while True:
        b = n & 0x7F
        n >>= 7
        if n:
            out += bytes([b | 0x80])
        else:
            return out + bytes([b])


def pb_field(num, value):
    """int -> varint field; bytes/str -> length-delimited field; list -> repeated."""
    if isinstance(value, list):
        return b"".join(pb_field(num, v) for v in value)
    if isinstance(value, bool):
        value = int(value)
    if isinstance(value, int):
        return varint(num << 3) + varint(value)
    if isinstance(value, str):
        value = value.encode("utf-8")
    return varint((num << 3) | 2) + varint(len(value)) + bytes(value)


def pb_msg(*fields):
    """pb_msg((1, v), (2, v), ...); None values are left out."""
    return b"".join(pb_field(n, v) for n, v in fields if v is not None)


def _read_varint(d, p):
    shift = v = 0
    while True:
        b = d[p]
        p += 1
        v |= (b & 0x7F) << shift
        shift += 7
        if not b & 0x80:
            return v, p


def pb_parse(d):
    """{field number: [values]}: ints for varints, bytes for length-delimited fields."""
    out, p = {}, 0
    while p < len(d):
        key, p = _read_varint(d, p)
        num, wt = key >> 3, key & 7
        if wt == 0:
            v, p = _read_varint(d, p)
        elif wt == 2:
            n, p = _read_varint(d, p)
            v, p = d[p:p + n], p + n
        elif wt == 1:
            v, p = d[p:p + 8], p + 8
        elif wt == 5:
            v, p = d[p:p + 4], p + 4
        else:
            break
        out.setdefault(num, []).append(v)
    return out


def delimited(msg):
    return varint(len(msg)) + msg


def undelimited(data):
    n, p = _read_varint(data, 0)
    return data[p:p + n]
