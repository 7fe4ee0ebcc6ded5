#!/usr/bin/env python3
"""Stand-in for SQL Server, which can't be had here: it speaks the part of the TDS protocol that
System.Data.SqlClient uses (prelogin, login, SQL batches, sp_executesql) and runs every statement
in SQLite, after carrying over the T-SQL that SQLite does not take. Any login is accepted and one
database is kept. Usage: sqlserver.py PORT SQLITE_FILE"""
import datetime, socketserver, sqlite3, struct, sys, re

COLLATION = b'\x09\x04\xd0\x00\x34'
PRELOGIN = b'\x00\x00\x0b\x00\x06\x01\x00\x11\x00\x01\xff' + bytes([15, 0, 7, 0xd0, 0, 0]) + b'\x02'
TOKEN = re.compile(r"\s+|--[^\n]*|'(?:[^']|'')*'|\[[^\]]*\]|[@\w.$#]+|<>|<=|>=|!=|.", re.S)
DONE_MORE, DONE_ERROR, DONE_COUNT, SELECT = 0x01, 0x02, 0x10, 0xC1


def bvarchar(text):
    return bytes([len(text)]) + text.encode('utf-16-le')


def token(kind, body):
    return struct.pack('<BH', kind, len(body)) + body


def error(message):
    text = message.encode('utf-16-le')
    return token(0xAA, struct.pack('<iBBH', 50000, 1, 16, len(text) // 2) + text
                 + bvarchar('sqlserver.py') + bvarchar('') + struct.pack('<i', 1))


def login_reply():
    return (token(0xE3, b'\x07\x05' + COLLATION + b'\x00') + token(0xE3, b'\x01' + bvarchar('Feedback') + bvarchar('master'))
            + token(0xAD, b'\x01\x74\x00\x00\x04' + bvarchar('SQL Server stand-in') + bytes([15, 0, 0, 0]))
            + done(0))


def done(status, cmd=0, count=0):
    return struct.pack('<BHHQ', 0xFD, status, cmd, count)


def plp(data):
    if data is None:
        return b'\xff' * 8
    return struct.pack('<Q', len(data)) + (struct.pack('<I', len(data)) + data if data else b'') + b'\0\0\0\0'


def result_set(names, rows):
    """COLMETADATA and ROW tokens, each column's type inferred from its values."""
    meta, writers = struct.pack('<H', len(names)), []
    for n, name in enumerate(names):
        values = [row[n] for row in rows if row[n] is not None]
        kinds = {type(v) for v in values}
        if kinds == {int}:
            size = 4 if all(-2**31 <= v < 2**31 for v in values) else 8
            info, null, write = bytes([0x26, size]), b'\x00', (lambda v, size=size: bytes([size]) + v.to_bytes(size, 'little', signed=True))
        elif kinds and kinds <= {int, float}:
            info, null, write = b'\x6d\x08', b'\x00', lambda v: b'\x08' + struct.pack('<d', v)
        elif kinds == {bytes}:
            info, null, write = b'\xa5\xff\xff', plp(None), plp
        elif any(len(str(v)) > 4000 for v in values):
            info, null, write = b'\xe7\xff\xff' + COLLATION, plp(None), lambda v: plp(str(v).encode('utf-16-le'))
        else:
            info, null, write = b'\xe7\x40\x1f' + COLLATION, b'\xff\xff', lambda v: struct.pack('<H', len(str(v)) * 2) + str(v).encode('utf-16-le')
        writers.append(lambda v, write=write, null=null: null if v is None else write(v))
        meta += struct.pack('<IH', 0, 1) + info + bvarchar(name)
    return b'\x81' + meta + b''.join(b'\xd1' + b''.join(w(v) for w, v in zip(writers, row)) for row in rows)


def read_value(data, pos):
    """One RPC parameter value (an int or a string, as SqlClient sends them): its TYPE_INFO, then the value."""
    kind = data[pos]
    pos += 1
    if kind == 0x26:
        size = data[pos + 1]
        raw, pos = data[pos + 2:pos + 2 + size], pos + 2 + size
        return int.from_bytes(raw, 'little', signed=True) if size else None, pos
    if kind == 0xe7:
        maxlen = struct.unpack_from('<H', data, pos)[0]
        pos += 7
        if maxlen == 0xffff:
            total, raw = struct.unpack_from('<Q', data, pos)[0], b''
            pos += 8
            if total == 2**64 - 1:
                return None, pos
            while True:
                size = struct.unpack_from('<I', data, pos)[0]
                raw, pos = raw + data[pos + 4:pos + 4 + size], pos + 4 + size
                if not size:
                    break
        else:
            size = struct.unpack_from('<H', data, pos)[0]
            if size == 0xffff:
                return None, pos + 2
            raw, pos = data[pos + 2:pos + 2 + size], pos + 2 + size
    elif kind == 0x63:
        size = struct.unpack_from('<i', data, pos + 9)[0]
        if size < 0:
            return None, pos + 13
        raw, pos = data[pos + 13:pos + 13 + size], pos + 13 + size
    else:
        raise ValueError('parameter type 0x%02x is not supported' % kind)
    return raw.decode('utf-16-le'), pos


def rpc(data):
    """sp_executesql: the statement, its declaration, then the values by name."""
    pos = struct.unpack_from('<I', data)[0]
    size = struct.unpack_from('<H', data, pos)[0]
    pos += 4 if size == 0xffff else 2 + 2 * size
    pos += 2
    values = []
    while pos < len(data):
        size = data[pos]
        name = data[pos + 1:pos + 1 + 2 * size].decode('utf-16-le')
        value, pos = read_value(data, pos + 2 + 2 * size)
        values.append((name.lstrip('@'), value))
    return values[0][1], dict(values[2:])


def translate(tokens):
    """T-SQL words that SQLite lacks: collate database_default goes, isnull is ifnull, and the
    date part of datepart and the type of convert become strings for the functions below."""
    out, skip = [], False
    for n, text in enumerate(tokens):
        word = text.lower()
        if skip or word == 'collate':
            skip = not skip
            continue
        if n >= 2 and tokens[n - 1] == '(' and tokens[n - 2].lower() in ('datepart', 'convert'):
            text = "'%s'" % text
        out.append('ifnull' if word == 'isnull' else text)
    return ' '.join(out)


def statement(tokens, start):
    """One statement from start: ('if', condition, then, else) or ('sql', tokens). T-SQL needs no
    separator, so a statement ends where a top-level word starts the next one."""
    if tokens[start].lower() == 'if':
        end, depth = start + 1, 0
        while True:
            depth += (tokens[end] == '(') - (tokens[end] == ')')
            end += 1
            if depth == 0 and tokens[end - 1] == ')':
                break
        then, after = statement(tokens, end)
        other = None
        if after < len(tokens) and tokens[after].lower() == 'else':
            other, after = statement(tokens, after + 1)
        return ('if', tokens[start + 1:end], then, other), after
    end, depth, select_ends = start + 1, 0, tokens[start].lower() != 'insert'
    while end < len(tokens):
        word = tokens[end].lower()
        if depth == 0 and (word in (';', 'else', 'if', 'insert', 'update', 'delete')
                           or word == 'select' and select_ends and tokens[end - 1].lower() not in ('union', 'all', 'except', 'intersect')):
            break
        select_ends = select_ends or depth == 0 and word == 'select'
        depth += (word == '(') - (word == ')')
        end += 1
    return ('sql', tokens[start:end]), end


def open_database(path):
    db = sqlite3.connect(path, timeout=10, isolation_level=None)
    db.create_function('getdate', 0, lambda: datetime.datetime.now().strftime('%Y-%m-%d %H:%M:%S.%f')[:23])
    db.create_function('datepart', 2, lambda part, value: None if value is None else int(str(value)[:4]) if part.lower() in ('yyyy', 'year') else None)
    db.create_function('convert', 2, lambda kind, value: str(value)[:10] if kind.lower() == 'date' and value is not None else value)
    return db


def run(db, sql, values):
    """Runs a batch; returns the reply's tokens, a DONE for each statement."""
    tokens = [t for t in TOKEN.findall(sql) if not t.isspace() and not t.startswith('--')]
    parts, pos = [], 0

    def execute(item):
        if item[0] == 'if':
            if db.execute('select 1 where ' + translate(item[1]), values).fetchall():
                execute(item[2])
            elif item[3]:
                execute(item[3])
            return
        cursor = db.execute(translate(item[1]), values)
        if cursor.description is None:
            parts.append((b'', DONE_COUNT, 0xC3, max(cursor.rowcount, 0)))
        else:
            rows = cursor.fetchall()
            parts.append((result_set([d[0] for d in cursor.description], rows), DONE_COUNT, SELECT, len(rows)))

    try:
        while pos < len(tokens):
            if tokens[pos] == ';':
                pos += 1
                continue
            item, pos = statement(tokens, pos)
            execute(item)
    except (sqlite3.Error, ValueError, IndexError) as e:
        parts.append((error(str(e)), DONE_ERROR, 0, 0))
    parts = parts or [(b'', 0, 0, 0)]
    return b''.join(body + done(status | (DONE_MORE if n < len(parts) - 1 else 0), cmd, count)
                    for n, (body, status, cmd, count) in enumerate(parts))


class Connection(socketserver.BaseRequestHandler):
    def message(self):
        kind, data = None, b''
        while True:
            header = self.receive(8)
            if len(header) < 8:
                return None, None
            kind, status, size = struct.unpack('>BBH', header[:4])
            data += self.receive(size - 8)
            if status & 1:
                return kind, data

    def receive(self, size):
        data = b''
        while len(data) < size:
            chunk = self.request.recv(size - len(data))
            if not chunk:
                break
            data += chunk
        return data

    def send(self, payload):
        chunks = [payload[i:i + 4088] for i in range(0, len(payload), 4088)] or [b'']
        for n, chunk in enumerate(chunks):
            self.request.sendall(struct.pack('>BBHHBB', 4, n == len(chunks) - 1, len(chunk) + 8, 0, (n + 1) % 256, 0) + chunk)

    def handle(self):
        db = open_database(self.server.path)
        while True:
            kind, data = self.message()
            if kind is None:
                break
            if kind == 0x12:
                self.send(PRELOGIN)
            elif kind == 0x10:
                self.send(login_reply())
            elif kind == 0x01:
                self.send(run(db, data[struct.unpack_from('<I', data)[0]:].decode('utf-16-le'), {}))
            elif kind == 0x03:
                try:
                    sql, values = rpc(data)
                    self.send(run(db, sql, values))
                except ValueError as e:
                    self.send(error(str(e)) + done(DONE_ERROR))
            elif kind == 0x06:
                self.send(done(0x20))
        db.close()


if __name__ == '__main__':
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(('127.0.0.1', int(sys.argv[1])), Connection)
    server.daemon_threads = True
    server.path = sys.argv[2]
    server.serve_forever()
