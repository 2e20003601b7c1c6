#!/usr/bin/env python3
"""Stand-in for SQL Server, for trying and testing Item Creator here; not SQL Server itself.
It speaks the part of TDS 7.4 that SqlClient uses (PRELOGIN without encryption, LOGIN7, SQL
batches, RPC sp_executesql with nvarchar and int parameters) and hands the SQL to SQLite: one
file per database name in FOLDER, made from src/Schema.sql when new.
Usage: sqlserver.py PORT FOLDER (PORT 0 takes a free port); prints the port it listens on."""
import os, socketserver, sqlite3, struct, sys

SCHEMA = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src', 'Schema.sql')
COLLATION = bytes([9, 4, 0xD0, 0, 0x34])  # Latin1_General, code page 1252


def text(value, size='B'):  # UCS-2 text after its length in characters
    data = value.encode('utf-16le')
    return struct.pack('<' + size, len(data) // 2) + data


def token(kind, body):
    return struct.pack('<BH', kind, len(body)) + body


def done(status, count):
    return struct.pack('<BHHQ', 0xFD, status, 0, count)


def error(message):
    return token(0xAA, struct.pack('<IBB', 50000, 1, 16) + text(message, 'H') + text('stand-in') + b'\0' + bytes(4)) + done(2, 0)


def result(cursor):
    if not cursor.description:
        return done(0x10, max(cursor.rowcount, 0))
    rows = cursor.fetchall()
    ints = [all(row[i] is None or type(row[i]) is int for row in rows) for i in range(len(cursor.description))]
    out = struct.pack('<BH', 0x81, len(ints))
    for column, whole in zip(cursor.description, ints):
        out += struct.pack('<IH', 0, 1) + (b'\x26\x08' if whole else b'\xE7\x40\x1F' + COLLATION) + text(column[0])
    for row in rows:
        out += b'\xD1'
        for value, whole in zip(row, ints):
            if whole:
                out += b'\0' if value is None else b'\x08' + struct.pack('<q', value)
            elif value is None:
                out += b'\xFF\xFF'
            else:
                data = str(value).encode('utf-16le')
                out += struct.pack('<H', len(data)) + data
    return out + done(0x10, len(rows))


def parameters(data, at):
    """Reads RPC parameters from offset at: the statement, the declarations, then @name values."""
    values = []
    while at < len(data):
        size = data[at]
        name = data[at + 1:at + 1 + 2 * size].decode('utf-16le')
        kind = data[at + 2 + 2 * size]
        at += 3 + 2 * size
        if kind == 0xE7:
            size, = struct.unpack_from('<H', data, at + 7)
            at += 9
            value = None if size == 0xFFFF else data[at:at + size].decode('utf-16le')
        elif kind == 0x26:
            size = data[at + 1]
            at += 2
            value = int.from_bytes(data[at:at + size], 'little', signed=True) if size else None
        else:
            raise ValueError('parameter type 0x%02X is not supported by the stand-in' % kind)
        at += size % 0xFFFF
        values.append((name[1:], value))
    return values[0][1], dict(values[2:])


class Connection(socketserver.BaseRequestHandler):
    def read(self, size):
        data = b''
        while len(data) < size:
            part = self.request.recv(size - len(data))
            if not part:
                raise EOFError
            data += part
        return data

    def send(self, data):
        for at in range(0, len(data), 4088):
            part = data[at:at + 4088]
            last = at + 4088 >= len(data)
            self.request.sendall(struct.pack('>BBHHBB', 4, last, len(part) + 8, 0, 1, 0) + part)

    def handle(self):
        try:
            while True:
                data, status = b'', 0
                while not status & 1:
                    kind, status, size = struct.unpack('>BBH4x', self.read(8))
                    data += self.read(size - 8)
                self.send(self.answer(kind, data))
        except EOFError:
            pass

    def answer(self, kind, data):
        if kind == 0x12:  # PRELOGIN: version, then encryption not supported
            return b'\0\0\x0B\0\x06\x01\0\x11\0\x01\xFF' + bytes([16, 0, 0, 0, 0, 0, 2])
        if kind == 0x10:  # LOGIN7: open the database that Initial Catalog names
            at, size = struct.unpack_from('<HH', data, 68)
            path = os.path.join(sys.argv[2], (data[at:at + 2 * size].decode('utf-16le') or 'master') + '.db')
            new = not os.path.exists(path)
            self.database = sqlite3.connect(path, isolation_level=None)
            if new:
                with open(SCHEMA) as schema:
                    self.database.executescript(schema.read())
            return (token(0xE3, b'\x07\x05' + COLLATION + b'\0') +
                    token(0xAD, b'\x01\x74\0\0\x04' + text('stand-in') + bytes(4)) + done(0, 0))
        headers, = struct.unpack_from('<I', data)
        try:
            if kind == 1:  # SQL batch
                return result(self.database.execute(data[headers:].decode('utf-16le')))
            at = headers + (4 if data[headers:headers + 2] == b'\xFF\xFF' else 2 + 2 * data[headers]) + 2
            return result(self.database.execute(*parameters(data, at)))
        except (sqlite3.Error, ValueError) as failure:
            return error(str(failure))


if __name__ == '__main__':
    os.makedirs(sys.argv[2], exist_ok=True)
    socketserver.ThreadingTCPServer.allow_reuse_address = socketserver.ThreadingTCPServer.daemon_threads = True
    server = socketserver.ThreadingTCPServer(('127.0.0.1', int(sys.argv[1])), Connection)
    print(server.server_address[1], flush=True)
    server.serve_forever()
