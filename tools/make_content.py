#!/usr/bin/env python3
"""Writes the blank placeholder content (.xnb) that the game loads into Content/.

Every texture is one flat opaque colour, sized as the code implies; fonts are glyph boxes for
ASCII 32-126; sounds are short silences; songs are silent .ogg files (made with sox). The formats
are MonoGame's .xnb formats (platform 'd', version 5, uncompressed)."""
import os
import struct
import subprocess
import sys

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'Content')
CONTENT = 'Microsoft.Xna.Framework.Content.'


def uleb(n):
    out = b''
    while True:
        b = n & 0x7f
        n >>= 7
        if n:
            out += bytes([b | 0x80])
        else:
            return out + bytes([b])


def string(s):
    data = s.encode('utf-8')
    return uleb(len(data)) + data


def xnb(name, readers, body):
    """readers: type reader names; body: the asset's data after its reader index 1."""
    payload = uleb(len(readers)) + b''.join(string(r) + struct.pack('<i', 0) for r in readers)
    payload += uleb(0) + uleb(1) + body
    data = b'XNBd' + bytes([5, 0]) + struct.pack('<I', 10 + len(payload)) + payload
    path = os.path.join(ROOT, *name.split('\\')) + '.xnb'
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(data)


def texture_data(width, height, pixels):
    return struct.pack('<iIIII', 0, width, height, 1, len(pixels)) + pixels


def texture(name, width, height, rgb):
    xnb(name, [CONTENT + 'Texture2DReader'],
        texture_data(width, height, bytes(list(rgb) + [255]) * (width * height)))


def font(name, cell_w, cell_h):
    """One glyph box a character, ASCII 32-126 in one row; the space is blank."""
    chars = [chr(c) for c in range(32, 127)]
    width = cell_w * len(chars)
    rows = []
    for y in range(cell_h):
        row = bytearray(width * 4)
        if 2 <= y < cell_h - 2:
            for i, c in enumerate(chars):
                if c == ' ':
                    continue
                for x in range(i * cell_w + 1, (i + 1) * cell_w - 1):
                    row[x * 4:x * 4 + 4] = b'\xff\xff\xff\xff'
        rows.append(bytes(row))
    readers = [CONTENT + 'SpriteFontReader', CONTENT + 'Texture2DReader',
               CONTENT + 'ListReader`1[[Microsoft.Xna.Framework.Rectangle, MonoGame.Framework]]',
               CONTENT + 'RectangleReader',
               CONTENT + 'ListReader`1[[System.Char, System.Private.CoreLib]]', CONTENT + 'CharReader',
               CONTENT + 'ListReader`1[[Microsoft.Xna.Framework.Vector3, MonoGame.Framework]]',
               CONTENT + 'Vector3Reader']
    n = len(chars)
    body = uleb(2) + texture_data(width, cell_h, b''.join(rows))
    body += uleb(3) + struct.pack('<i', n) + b''.join(struct.pack('<4i', i * cell_w, 0, cell_w, cell_h) for i in range(n))
    body += uleb(3) + struct.pack('<i', n) + b''.join(struct.pack('<4i', 0, 0, cell_w, cell_h) for i in range(n))
    body += uleb(5) + struct.pack('<i', n) + ''.join(chars).encode('utf-8')
    body += struct.pack('<if', cell_h + 2, 0.0)
    body += uleb(7) + struct.pack('<i', n) + b''.join(struct.pack('<3f', 0, cell_w, 0) for i in range(n))
    body += b'\x01' + b'?'
    xnb(name, readers, body)


def sound(name, ms=100, rate=22050):
    samples = rate * ms // 1000
    fmt = struct.pack('<HHIIHHH', 1, 1, rate, rate * 2, 2, 16, 0)
    pcm = bytes(samples * 2)
    xnb(name, [CONTENT + 'SoundEffectReader'],
        struct.pack('<I', len(fmt)) + fmt + struct.pack('<I', len(pcm)) + pcm + struct.pack('<iii', 0, samples, ms))


def song(name):
    path = os.path.join(ROOT, *name.split('\\'))
    os.makedirs(os.path.dirname(path), exist_ok=True)
    subprocess.check_call(['sox', '-n', '-r', '22050', '-c', '1', path + '.ogg', 'trim', '0', '1'])
    xnb(name, [CONTENT + 'SongReader', CONTENT + 'Int32Reader'],
        string(os.path.basename(path) + '.ogg') + uleb(2) + struct.pack('<i', 1000))


def particle_effect(name, quantity, lifetime, speed, rgba, texture_name):
    xnb(name, ['ProjectMercury.ParticleEffectReader, Ballochet'],
        struct.pack('<iff', quantity, lifetime, speed) + bytes(rgba) + string(texture_name))


def main():
    texture('Backgrounds\\NewMenuBackground', 1400, 800, (30, 60, 110))
    for i, rgb in enumerate([(70, 110, 70), (90, 80, 120), (120, 90, 60), (60, 100, 120),
                             (110, 70, 90), (80, 110, 110), (100, 100, 70)]):
        texture('Backgrounds\\background%d' % (i + 1), 1280, 720, rgb)
    texture('Backgrounds\\StarField', 1280, 720, (8, 8, 32))
    for i in range(7):
        texture('MenuOptions\\MenuOption%d' % (i + 1), 300, 50, (200, 200, 220))
    texture('MenuOptions\\Ballochet', 500, 90, (240, 200, 60))
    texture('MenuOptions\\PressStart', 400, 60, (230, 230, 230))
    texture('MenuOptions\\BacktoGame', 300, 50, (180, 220, 180))
    texture('OptionsUI\\SFX', 300, 50, (200, 200, 220))
    texture('OptionsUI\\Music', 300, 50, (200, 200, 220))
    texture('OptionsUI\\BacktoMain', 300, 50, (180, 180, 200))
    texture('OptionsUI\\Speaker1', 60, 50, (40, 200, 40))
    texture('OptionsUI\\Speaker2', 60, 50, (200, 40, 40))
    for i, rgb in enumerate([(230, 230, 240), (150, 160, 170), (150, 100, 50)]):
        kind = ['Plastic', 'Steel', 'Wood'][i]
        for n in range(1, 4):
            texture('Beams\\%s%d' % (kind, n), 200, 24, rgb)
            texture('Beams\\%s%dv' % (kind, n), 24, 200, rgb)
    for i in range(4):
        texture('Targets\\Target%d' % (i + 1), 50, 100, (220, 30, 30))
        texture('Crates\\Crate%d' % (i + 1), 60, 60, (160, 110, 40))
    for name in ['11', '12', '21', '22', '31', '32', '41', '42', '51', '52', '53', '54']:
        texture('Balls\\Ball' + name, 30, 30, (250, 250, 250))
    texture('Cannon', 88, 120, (40, 40, 40))
    texture('GreenBar', 20, 10, (40, 220, 40))
    for i in range(19):
        texture('Timer\\Timer%d' % (i + 1), 60, 60, (250, 200 - i * 10, 40))
    texture('UI\\PauseScreen', 600, 500, (40, 40, 60))
    for i in range(4):
        texture('UI\\PauseOption%d' % (i + 1), 300, 50, (200, 200, 220))
    for i in range(5):
        texture('Balloons\\Balloon%d00' % (i + 1), 200, 100, (250, 250, 150))
    texture('GameOver', 600, 300, (150, 20, 20))
    texture('SuccessScreen', 600, 300, (20, 150, 20))
    texture('Purchase', 600, 300, (20, 20, 150))
    texture('Buttons\\PressA', 200, 60, (60, 180, 60))
    texture('Buttons\\Back1', 200, 60, (180, 60, 60))
    texture('Logos\\MEGLogo', 300, 120, (200, 120, 200))
    for i in range(25):
        texture('Thumbs\\Thumb%d' % (i + 1), 150, 90, (100, 160, 220))
        texture('Thumbs\\Thumb%dg' % (i + 1), 150, 90, (110, 110, 110))
        texture('Thumbs\\Thumb%ds' % (i + 1), 150, 90, (250, 220, 100))
    texture('FontBitmaps\\LetterMap1', 1100, 48, (250, 250, 250))
    texture('FontBitmaps\\LetterMap2', 1462, 48, (250, 250, 250))
    texture('Particles\\Spark', 12, 12, (255, 255, 255))
    font('SpriteFont2', 30, 48)
    font('ArialFont', 14, 22)
    for name in ['click', 'Raising', 'Explosion', 'LogoSound', 'EndingSound', 'Fireball',
                 'Bowlingball', 'Baseball', 'Tennisball', 'Basketball']:
        sound('SoundEffects\\' + name)
    for name in ['SplashSong', 'MainMenuSong', 'Windswept', 'Faster']:
        song('Songs\\' + name)
    particle_effect('EffectLibrary\\BasicExplosion', 80, 1.0, 300.0, (255, 160, 40, 255), 'Particles\\Spark')


if __name__ == '__main__':
    sys.exit(main())
