/* Stand-in for MSP5SerialLib.dll, the MIP signature pad on a serial port (a device). Built with gcc
 * into libMSP5SerialLib.so. Only the functions the signature path calls. After MSP5_SetMipSignStart
 * the pad hands out three strokes of its own, each ended by a pen-up point (X 10000), then a pen
 * lift ('Z') and OK (0x4F). MSP5_SetSignImage draws the strokes into a BMP file. */
#include <math.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>

#define WIDTH 576
#define HEIGHT 300
#define STROKES 3
#define STROKE_POINTS 24
#define PEN_UP 10000

static int pad_open, signing, stroke, lifted, read_index;
static int px[STROKE_POINTS + 1], py[STROKE_POINTS + 1], plevel[STROKE_POINTS + 1], point_count;
static int all_x[STROKES][STROKE_POINTS], all_y[STROKES][STROKE_POINTS];
static uint16_t wide[16], image_path[1024];

static const uint16_t *widen(const char *s) {
    int i = 0;
    for (; s[i] && i < 15; i++) wide[i] = (uint16_t)s[i];
    wide[i] = 0;
    return wide;
}

int MSP5_SetPadOpen(void) { pad_open = 1; return 0; }
int MSP5_SetPadClose(void) { pad_open = 0; signing = 0; return 0; }
const uint16_t *MSP5_GetPadID(void) { return widen("MSP5-STANDIN"); }
const uint16_t *MSP5_GetSWVersion(void) { return widen("1.0"); }
int MSP5_SetPadInit(void) { signing = 0; return pad_open ? 0 : -1; }
int MSP5_SetSignOption(int dpi, int pen_color, int text_color) { return pad_open ? 0 : -1; }

/* The pad's own strokes: a wave, a loop and an underline. */
static void make_stroke(int s) {
    for (int i = 0; i < STROKE_POINTS; i++) {
        double t = (double)i / (STROKE_POINTS - 1);
        if (s == 0) { all_x[s][i] = 60 + (int)(200 * t); all_y[s][i] = 150 + (int)(50 * sin(t * 6.283)); }
        else if (s == 1) { all_x[s][i] = 330 + (int)(50 * cos(t * 6.283)); all_y[s][i] = 140 + (int)(50 * sin(t * 6.283)); }
        else { all_x[s][i] = 60 + (int)(400 * t); all_y[s][i] = 230; }
    }
}

int MSP5_SetMipSignStart(int pen, const uint16_t *text, const uint16_t *font, int size, int color, int n_array, int image) {
    if (!pad_open) return -1;
    for (int s = 0; s < STROKES; s++) make_stroke(s);
    signing = 1; stroke = 0; lifted = 0; point_count = 0;
    return 0;
}

int MSP5_SetPadEvent(void) {
    if (!signing) return 0;
    if (stroke < STROKES) {
        for (int i = 0; i < STROKE_POINTS; i++) { px[i] = all_x[stroke][i]; py[i] = all_y[stroke][i]; plevel[i] = 300 + 10 * i; }
        px[STROKE_POINTS] = PEN_UP; py[STROKE_POINTS] = PEN_UP; plevel[STROKE_POINTS] = 0;
        point_count = STROKE_POINTS + 1; read_index = 0; stroke++;
        return 'D';
    }
    point_count = 0;
    if (!lifted) { lifted = 1; return 'Z'; }
    signing = 0;
    return 0x4F;
}

int MSP5_GetPointSize(void) { return point_count; }
int MSP5_GetSignPointX(void) { return read_index < point_count ? px[read_index] : PEN_UP; }
int MSP5_GetSignPointY(void) { return read_index < point_count ? py[read_index] : PEN_UP; }
int MSP5_GetSignLevel(void) { return read_index < point_count ? plevel[read_index++] : 0; }

static void put_pixel(uint8_t *rows, int x, int y) {
    for (int dy = -1; dy <= 1; dy++)
        for (int dx = -1; dx <= 1; dx++) {
            int cx = x + dx, cy = y + dy;
            if (cx >= 0 && cx < WIDTH && cy >= 0 && cy < HEIGHT)
                memset(rows + (size_t)(HEIGHT - 1 - cy) * WIDTH * 3 + cx * 3, 0, 3);
        }
}

static void put_u32(uint8_t *p, uint32_t v) { p[0] = v; p[1] = v >> 8; p[2] = v >> 16; p[3] = v >> 24; }

static void narrow(const uint16_t *in, char *out, int max) {
    int i = 0;
    for (; in && in[i] && i < max - 1; i++) out[i] = in[i] == '\\' ? '/' : (char)in[i];
    out[i] = 0;
}

/* Writes the strokes as a 24-bit BMP at dir/name.bmp; backslashes in dir read as '/'. */
int MSP5_SetSignImage(const uint16_t *dir, const uint16_t *name) {
    static uint8_t rows[WIDTH * HEIGHT * 3];
    char d[700], n[200], path[1024];
    narrow(dir, d, sizeof d);
    narrow(name, n, sizeof n);
    for (char *p = d; *p; p++)
        if (*p == '/' && p != d) { *p = 0; mkdir(d, 0755); *p = '/'; }
    mkdir(d, 0755);
    snprintf(path, sizeof path, "%s/%s.bmp", d, n);
    memset(rows, 255, sizeof rows);
    for (int s = 0; s < STROKES; s++)
        for (int i = 1; i < STROKE_POINTS; i++)
            for (int k = 0; k <= 8; k++)
                put_pixel(rows, all_x[s][i - 1] + (all_x[s][i] - all_x[s][i - 1]) * k / 8,
                          all_y[s][i - 1] + (all_y[s][i] - all_y[s][i - 1]) * k / 8);
    uint8_t header[54] = {'B', 'M'};
    put_u32(header + 2, sizeof header + sizeof rows);
    put_u32(header + 10, sizeof header);
    put_u32(header + 14, 40);
    put_u32(header + 18, WIDTH);
    put_u32(header + 22, HEIGHT);
    header[26] = 1;
    header[28] = 24;
    FILE *f = fopen(path, "wb");
    if (!f) return -1;
    fwrite(header, 1, sizeof header, f);
    fwrite(rows, 1, sizeof rows, f);
    fclose(f);
    int i = 0;
    for (; path[i] && i < 1023; i++) image_path[i] = (uint8_t)path[i];
    image_path[i] = 0;
    return 0;
}

const uint16_t *MSP5_GetImagePath(void) { return image_path; }
