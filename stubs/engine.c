/* Stands in for the native video engine VDWrapper loads twice (primary and slave server): probing and
   conversion are handed to ffprobe/ffmpeg; the renderer and clipboard device only record their calls.
   Every export is named after the wrapper's delegate type that binds it. */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <signal.h>
#include <spawn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/wait.h>
#include <unistd.h>

#define X __attribute__((visibility("default"))) uint32_t
typedef uint32_t U;
typedef uint16_t W;
typedef struct { uint64_t id; W name[64], desc[256]; } Compressor;
typedef struct { int64_t first, last; } FileOptions;
typedef struct { W name[64], desc[256]; } Codec;
typedef struct { int32_t width, height; int64_t bitRate; double frameRate; Codec codec; } VideoStream;
typedef struct { int64_t bitRate; int32_t sampleRate, channels; Codec codec; } AudioStream;
typedef struct { uint64_t id; W name[64]; int32_t type; } Filter;
typedef struct { W name[64]; } FilterParameter;
typedef struct { uint64_t key; } Key;
typedef struct { double progress; } Status;
typedef struct {
	void (*status)(Status, uint64_t, uint64_t, int64_t);
	void (*complete)(uint64_t, uint64_t, uint64_t, int64_t);
} Callbacks;
typedef struct { uint64_t hwnd; int32_t w, h, recalc, shown, keep, paints, forced, force, again; } Window;

static const char *methods[] = { "arbg", "arcg", "arcc", "arcd" }; /* TrueDark, Gray, ColorRedCyan, Optimized */

/* One instance's state; the bound peer is the other library's copy of it. */
typedef struct St {
	int started, primary, open, busy, stopped, swap, method, listed, active;
	struct St *peer;
	uint64_t sysErr, custErr, comp;
	volatile pid_t pid;
	char file[4096];
	W wname[512];
	U wlen, ncomp, nv, na;
	int64_t frames, start, end, cur, outCur;
	int rn, rd;
	VideoStream v;
	AudioStream a[8];
	Filter filter;
	Compressor *comps;
	Window win[2]; /* input window, output window */
	int64_t clip[2];
	int clips;
} St;
static St S = { .method = 4, .filter = { 1, { 0 }, 1 } };

static U fail(uint64_t sys, uint64_t cust) { S.sysErr = sys; S.custErr = cust; return sys ? sys : cust; }
static void wcopy(W *d, const char *s, int max) { int i = 0; for (; s[i] && i < max - 1; i++) d[i] = (unsigned char)s[i]; d[i] = 0; }
static int64_t clamp(int64_t f, int64_t hi) { return f < 0 ? 0 : f > hi ? hi : f; }

static void utf8(const W *w, char *s, size_t max)
{
	size_t n = 0;
	for (; *w && n + 4 < max; w++) {
		uint32_t c = *w;
		if (c >= 0xD800 && c < 0xDC00 && w[1] >= 0xDC00 && w[1] < 0xE000) c = 0x10000 + ((c - 0xD800) << 10) + (*++w - 0xDC00);
		if (c < 0x80) s[n++] = c;
		else if (c < 0x800) { s[n++] = 0xC0 | c >> 6; s[n++] = 0x80 | (c & 63); }
		else if (c < 0x10000) { s[n++] = 0xE0 | c >> 12; s[n++] = 0x80 | (c >> 6 & 63); s[n++] = 0x80 | (c & 63); }
		else { s[n++] = 0xF0 | c >> 18; s[n++] = 0x80 | (c >> 12 & 63); s[n++] = 0x80 | (c >> 6 & 63); s[n++] = 0x80 | (c & 63); }
	}
	s[n] = 0;
}

/* Runs a tool with its output on a pipe; stdin and stderr go to /dev/null. */
static FILE *run(char **argv, pid_t *pid)
{
	extern char **environ;
	int fd[2];
	FILE *f = NULL;
	posix_spawn_file_actions_t fa;
	posix_spawnattr_t at;
	sigset_t none, def;
	if (pipe2(fd, O_CLOEXEC)) return NULL;
	posix_spawn_file_actions_init(&fa);
	posix_spawn_file_actions_addopen(&fa, 0, "/dev/null", O_RDONLY, 0);
	posix_spawn_file_actions_adddup2(&fa, fd[1], 1);
	posix_spawn_file_actions_addopen(&fa, 2, "/dev/null", O_WRONLY, 0);
	posix_spawnattr_init(&at);
	sigemptyset(&none);
	sigfillset(&def);
	posix_spawnattr_setsigmask(&at, &none);
	posix_spawnattr_setsigdefault(&at, &def);
	posix_spawnattr_setflags(&at, POSIX_SPAWN_SETSIGMASK | POSIX_SPAWN_SETSIGDEF);
	if (posix_spawnp(pid, argv[0], &fa, &at, argv, environ) == 0) f = fdopen(fd[0], "r");
	else close(fd[0]);
	close(fd[1]);
	posix_spawn_file_actions_destroy(&fa);
	posix_spawnattr_destroy(&at);
	return f;
}

/* Exit status, or -1 when the child was already reaped elsewhere. */
static int finish(FILE *f, pid_t pid)
{
	int st = 0;
	fclose(f);
	while (waitpid(pid, &st, 0) < 0) if (errno != EINTR) return -1;
	return WIFEXITED(st) ? WEXITSTATUS(st) : 128 + WTERMSIG(st);
}

static double num(const char *s) /* ffprobe's numbers, whatever the process locale */
{
	double v = 0, d = 1;
	for (; *s >= '0' && *s <= '9'; s++) v = v * 10 + *s - '0';
	if (*s == '.') for (s++; *s >= '0' && *s <= '9'; s++) v += (*s - '0') / (d *= 10);
	return v;
}

/* Opens a source: ffprobe for the streams, their frame count, size, rate, bit rates and codecs. */
static U probe(const char *file)
{
	struct { char type[8], name[64], desc[256]; int w, h, sr, ch, rn, rd, an, ad; int64_t br, nb, np; double dur; } t[16];
	char line[1024], key[64], path[4112], *val, *e;
	char *argv[] = { "ffprobe", "-v", "error", "-count_packets", "-show_entries",
		"stream=codec_type,codec_name,codec_long_name,width,height,r_frame_rate,avg_frame_rate,bit_rate,"
		"nb_frames,nb_read_packets,duration,sample_rate,channels:format=duration", "-of", "flat", path, NULL };
	double fdur = 0;
	int i, n = 0, rc;
	pid_t pid;
	FILE *f;
	memset(t, 0, sizeof t);
	snprintf(path, sizeof path, "file:%s", file);
	if (!(f = run(argv, &pid))) return fail(errno, 18);
	while (fgets(line, sizeof line, f)) {
		if (!(val = strchr(line, '='))) continue;
		*val++ = 0;
		if ((e = strchr(val, '\n'))) *e = 0;
		if (*val == '"') { val++; if ((e = strrchr(val, '"'))) *e = 0; }
		if (!strcmp(line, "format.duration")) fdur = num(val);
		if (sscanf(line, "streams.stream.%d.%63s", &i, key) != 2 || i < 0 || i >= 16) continue;
		if (i >= n) n = i + 1;
		if (!strcmp(key, "codec_type")) snprintf(t[i].type, sizeof t[i].type, "%s", val);
		else if (!strcmp(key, "codec_name")) snprintf(t[i].name, sizeof t[i].name, "%s", val);
		else if (!strcmp(key, "codec_long_name")) snprintf(t[i].desc, sizeof t[i].desc, "%s", val);
		else if (!strcmp(key, "width")) t[i].w = atoi(val);
		else if (!strcmp(key, "height")) t[i].h = atoi(val);
		else if (!strcmp(key, "sample_rate")) t[i].sr = atoi(val);
		else if (!strcmp(key, "channels")) t[i].ch = atoi(val);
		else if (!strcmp(key, "bit_rate")) t[i].br = atoll(val);
		else if (!strcmp(key, "nb_frames")) t[i].nb = atoll(val);
		else if (!strcmp(key, "nb_read_packets")) t[i].np = atoll(val);
		else if (!strcmp(key, "duration")) t[i].dur = num(val);
		else if (!strcmp(key, "r_frame_rate")) sscanf(val, "%d/%d", &t[i].rn, &t[i].rd);
		else if (!strcmp(key, "avg_frame_rate")) sscanf(val, "%d/%d", &t[i].an, &t[i].ad);
	}
	rc = finish(f, pid);
	S.nv = S.na = 0;
	for (i = 0; i < n; i++) {
		if (!strcmp(t[i].type, "video") && !S.nv++) {
			S.v.width = t[i].w; S.v.height = t[i].h; S.v.bitRate = t[i].br;
			S.rn = t[i].an && t[i].ad ? t[i].an : t[i].rn;
			S.rd = t[i].an && t[i].ad ? t[i].ad : t[i].rd;
			S.v.frameRate = S.rd ? (double)S.rn / S.rd : 0;
			wcopy(S.v.codec.name, t[i].name, 64); wcopy(S.v.codec.desc, t[i].desc, 256);
			S.frames = t[i].nb > 0 ? t[i].nb : t[i].np > 0 ? t[i].np : (int64_t)((t[i].dur ? t[i].dur : fdur) * S.v.frameRate + 0.5);
		} else if (!strcmp(t[i].type, "audio") && S.na < 8) {
			AudioStream *a = &S.a[S.na++];
			a->bitRate = t[i].br; a->sampleRate = t[i].sr; a->channels = t[i].ch;
			wcopy(a->codec.name, t[i].name, 64); wcopy(a->codec.desc, t[i].desc, 256);
		}
	}
	if (rc > 0 || !S.nv || S.frames <= 0 || !S.rd) return fail(rc > 0 ? rc : 0, ENODATA);
	return 0;
}

/* ---- server: open/close, last error, binding with the other instance ---- */
X FlagToValueCallback(int primary) { S.started = 1; S.primary = primary; S.listed = S.active = 0; wcopy(S.filter.name, "3D video from two sources", 64); return 0; }
X ErrorCodeQuery(void) { S.stopped = 1; if (S.pid > 0) kill(S.pid, SIGTERM); return 0; }
X FrameWriteProc(void) { ErrorCodeQuery(); free(S.comps); S.comps = NULL; S.ncomp = S.comp = 0; S.open = S.started = 0; S.peer = NULL; return 0; }
X FilterInitProc(int *primary) { *primary = S.primary; return S.started ? 0 : fail(0, ENOTCONN); }
X FilterRunProc(int *busy) { *busy = S.busy; return 0; }
X BoolQueryProc(int *ready) { *ready = S.started && S.peer; return 0; }
X CloseFileProcedure(uint64_t *sys, uint64_t *cust) { *sys = S.sysErr; *cust = S.custErr; return 0; }
X BindPrimaryKeyDelegate(Key *k) { k->key = (uintptr_t)&S; return 0; }
X ApplyMaskProcedure(Key *k) { k->key = (uintptr_t)&S; return 0; }
X BindSlaveServerKey(Key k) { S.peer = (St *)(uintptr_t)k.key; return S.peer ? 0 : fail(0, EINVAL); }
X BindPrimaryServerKey(Key k) { return BindSlaveServerKey(k); }
X CloseProc(void) { S.peer = NULL; return 0; }

/* ---- filters: the one 3D filter, no parameters ---- */
X FilterListProvider(void) { S.listed = 1; return 0; }
X CountFiltersProc(U *n) { *n = S.listed; return 0; }
X ApplyFilterDelegate(U i, Filter *f) { if (i >= (U)S.listed) return fail(0, EINVAL); *f = S.filter; return 0; }
X ActiveCountProc(U *n) { *n = S.active; return 0; }
X ActiveFilterProc(U i, Filter *f) { if (i >= (U)S.active) return fail(0, EINVAL); *f = S.filter; return 0; }
X ParamCountProc(uint64_t id, U *n) { *n = 0; return id == S.filter.id ? 0 : fail(0, EINVAL); }
X ApplyFilterParameter(uint64_t id, U i, FilterParameter *p) { (void)id; (void)i; (void)p; return fail(0, EINVAL); }
X ActivateProc(uint64_t id) { if (id != S.filter.id || !S.listed) return fail(0, EINVAL); S.active = 1; return 0; }
X ChunkSizeQuery(uint64_t id) { if (id != S.filter.id || !S.active) return fail(0, EINVAL); S.active = 0; return 0; }
X CloseOutputProcedure(uint64_t id, U pos) { return id == S.filter.id && S.active && pos == 0 ? 0 : fail(0, EINVAL); }
X FilterOptionCallback(uint64_t id, Filter f) { if (id != S.filter.id) return fail(0, EINVAL); memcpy(S.filter.name, f.name, sizeof f.name); return 0; }

/* ---- compressors: ffmpeg's video encoders ---- */
X FlushBuffers(void)
{
	char line[512], flags[8], name[64], *argv[] = { "ffmpeg", "-hide_banner", "-encoders", NULL };
	int off, list = 0;
	pid_t pid;
	FILE *f = run(argv, &pid);
	if (!f) return fail(errno, 8);
	free(S.comps); S.comps = NULL; S.ncomp = 0;
	while (fgets(line, sizeof line, f)) {
		if (strstr(line, "------")) { list = 1; continue; }
		if (!list || sscanf(line, " %7s %63s %n", flags, name, &off) < 2 || flags[0] != 'V') continue;
		line[strcspn(line, "\n")] = 0;
		S.comps = realloc(S.comps, (S.ncomp + 1) * sizeof *S.comps);
		Compressor *c = &S.comps[S.ncomp++];
		c->id = S.ncomp;
		wcopy(c->name, name, 64); wcopy(c->desc, line + off, 256);
	}
	int rc = finish(f, pid);
	return rc > 0 ? fail(rc, 8) : 0;
}
X CompressorCountProc(U *n) { *n = S.ncomp; return 0; }
X CompressorInfoProc(U i, Compressor *c) { if (i >= S.ncomp) return fail(0, EINVAL); *c = S.comps[i]; return 0; }
X CompressMediaDelegate(uint64_t id, Compressor *c) { if (!id || id > S.ncomp) return fail(0, EINVAL); *c = S.comps[id - 1]; return 0; }
X ActiveCompressorProc(uint64_t *id) { *id = S.comp; return 0; }
X ActivateCompressorProc(uint64_t id) { if (id > S.ncomp) return fail(0, EINVAL); S.comp = id; return 0; } /* 0: ffmpeg's default */

/* ---- source file ---- */
X ExportProcedure(const W *name)
{
	U r, n = 0;
	S.open = S.sysErr = S.custErr = 0;
	utf8(name, S.file, sizeof S.file);
	if ((r = probe(S.file))) return r;
	for (; name[n] && n < 512; n++) S.wname[n] = name[n];
	S.wlen = n;
	S.start = S.cur = S.outCur = 0;
	S.end = S.frames - 1;
	S.open = 1;
	return 0;
}
X CloseEngine(void) { S.open = 0; S.swap = 0; if (S.peer) S.peer->swap = 0; return 0; }
X ColorProc(W *buf, U *len) { U n = S.open ? (S.wlen < *len ? S.wlen : *len) : 0; memcpy(buf, S.wname, n * sizeof(W)); *len = n; return S.open ? 0 : fail(0, EBADF); }
X FramesCountGetter(int64_t *n) { *n = S.open ? S.frames : 0; return S.open ? 0 : fail(0, EBADF); }
X FrameSizeGetter(int32_t *w, int32_t *h) { *w = S.open ? S.v.width : 0; *h = S.open ? S.v.height : 0; return S.open ? 0 : fail(0, EBADF); }
X ClipProc(FileOptions *o) { if (!S.open) return fail(0, EBADF); o->first = 0; o->last = S.frames - 1; return 0; }
X MarkerProc(U *n) { *n = S.open ? S.nv : 0; return 0; }
X ProcedureSignature63(U i, VideoStream *v) { if (!S.open || i >= S.nv) return fail(0, EINVAL); *v = S.v; return 0; }
X AudioCountGetter(U *n) { *n = S.open ? S.na : 0; return 0; }
X AudioStreamOptionsGetter(U i, AudioStream *a) { if (!S.open || i >= S.na) return fail(0, EINVAL); *a = S.a[i]; return 0; }
X ExitProcedure(int64_t start, int64_t end)
{
	if (!S.open || start < 0 || end < start || end >= S.frames) return fail(0, EINVAL);
	S.start = start; S.end = end;
	return 0;
}
X FlushProc(int64_t *f) { *f = S.start; return 0; }
X ChannelProc(int64_t *f) { *f = S.end; return 0; }

/* ---- frame requests (positions only: nothing is decoded for display) ---- */
X InputFrameFeeder(int64_t f) { S.cur = clamp(f, S.frames - 1); return 0; }
X InputExFrameFeeder(int force, int again, int64_t f) { S.win[0].force = force; S.win[0].again = again; return InputFrameFeeder(f); }
X OutputFrameFeeder(int64_t f) { S.outCur = clamp(f, S.frames - 1); return 0; }
X OutputExFrameFeeder(int force, int again, int64_t f) { S.win[1].force = force; S.win[1].again = again; return OutputFrameFeeder(f); }
X BufferProc(int64_t *f) { *f = S.cur; return 0; }
X DecodeProcedure(int64_t *f) { *f = S.outCur; return 0; }

/* ---- renderer: records the windows it is given and what it is asked, draws nothing ---- */
static U win(int i, uint64_t hwnd, int w, int h) { S.win[i].hwnd = hwnd; S.win[i].w = w; S.win[i].h = h; return 0; }
static U size(int i, int w, int h, int recalc) { S.win[i].w = w; S.win[i].h = h; S.win[i].recalc = recalc; return 0; }
X FinishProcedure(uint64_t hwnd, int32_t w, int32_t h) { return win(0, hwnd, w, h); }
X OutputFrameWindowInitializer(uint64_t hwnd, int32_t w, int32_t h) { return win(1, hwnd, w, h); }
X FlagSeekCallback(int32_t w, int32_t h, int recalc) { return size(0, w, h, recalc); }
X FlagWriteCallback(int32_t w, int32_t h, int recalc) { return size(1, w, h, recalc); }
X BoolProbeCallback(int show) { S.win[0].shown = show; return 0; }
X BoolStateCallback(int show) { S.win[1].shown = show; return 0; }
X InputFrameAspectRatioKeeper(int keep) { S.win[0].keep = keep; return 0; }
X OutputFrameAspectRatioKeeper(int keep) { S.win[1].keep = keep; return 0; }
X CountQuery(void) { S.win[0].paints++; return 0; }
X MixAudioProcedure(void) { S.win[1].paints++; return 0; }
X InitializeDelegate(void) { S.win[0].paints++; S.win[1].paints++; return 0; }
X DetachProcedure(void) { S.win[0].forced++; return 0; }
X CapabilityQuery(void) { S.win[1].forced++; return 0; }
X InputAndOutputFrameForceRepainter(void) { S.win[0].forced++; S.win[1].forced++; return 0; }
X CloseSession(void) { return win(0, 0, 0, 0); }
X HeightQuery(void) { return win(1, 0, 0, 0); }

/* ---- clipboard device: records which frame it was asked to copy ---- */
X CloseQuery(void) { if (!S.open) return fail(0, EBADF); S.clip[0] = S.cur; S.clips++; return 0; }
X FlushQuery(void) { if (!S.open) return fail(0, EBADF); S.clip[1] = S.outCur; S.clips++; return 0; }

/* ---- 3D settings ---- */
X IsSwapGetter(int32_t *v) { *v = S.swap; return 0; }
X IsSwapSetter(int v) { S.swap = v != 0; return 0; }
X AnaglyphMethodGetter(int32_t *m) { *m = S.method; return 0; }
X AnaglyphMethodSetter(int32_t m) { if (m < 1 || m > 4) return fail(0, EINVAL); S.method = m; return 0; }
X AnaglyphMethodsCountGetter(U *n) { *n = 4; return 0; }
X AnaglyphMethodByIndexGetter(U i, int32_t *m) { if (i >= 4) return fail(0, EINVAL); *m = i + 1; return 0; }

/* ---- conversion: both defined ranges (the shorter length), right eye scaled to the left's size,
   anaglyph by ffmpeg's stereo3d; runs in the caller's thread, reporting through the callbacks ---- */
X AlphaProc(const W *name, Callbacks cb)
{
	St *p = S.peer, *l = S.swap ? p : &S, *r = S.swap ? &S : p;
	char out[4112], in0[4112], in1[4112], graph[1024], rate[32], line[256];
	int64_t n, frame = 0;
	int rc, end = 0;
	pid_t pid;
	FILE *f;
	if (!S.primary || !p) return fail(0, ENOTCONN);
	if (!S.open || !p->open) return fail(0, EBADF);
	if (S.busy) return fail(0, EBUSY);
	S.sysErr = S.custErr = 0;
	n = S.end - S.start < p->end - p->start ? S.end - S.start + 1 : p->end - p->start + 1;
	snprintf(in0, sizeof in0, "file:%s", S.file);
	snprintf(in1, sizeof in1, "file:%s", p->file);
	utf8(name, out + 5, sizeof out - 5);
	memcpy(out, "file:", 5);
	snprintf(rate, sizeof rate, "%d/%d", l->rn, l->rd);
	int k = snprintf(graph, sizeof graph, "[%d:v]trim=start_frame=%lld:end_frame=%lld,setpts=N*%d/%d/TB[l]",
		l != &S, (long long)l->start, (long long)(l->start + n), l->rd, l->rn);
	if (S.active)
		snprintf(graph + k, sizeof graph - k, ";[%d:v]trim=start_frame=%lld:end_frame=%lld,setpts=N*%d/%d/TB,scale=%d:%d[r];[l][r]hstack,stereo3d=sbsl:%s[v]",
			r != &S, (long long)r->start, (long long)(r->start + n), l->rd, l->rn, l->v.width, l->v.height, methods[S.method - 1]);
	char *argv[32] = { "ffmpeg", "-nostdin", "-hide_banner", "-loglevel", "error", "-y", "-i", in0, "-i", in1,
		"-filter_complex", graph, "-map", S.active ? "[v]" : "[l]", "-an", "-r", rate, "-progress", "pipe:1", "-nostats" };
	int a = 20;
	char cname[64];
	if (S.comp) { utf8(S.comps[S.comp - 1].name, cname, sizeof cname); argv[a++] = "-c:v"; argv[a++] = cname; }
	char *base = strrchr(out, '/') ? strrchr(out, '/') + 1 : out + 5;
	if (!strchr(base, '.')) { argv[a++] = "-f"; argv[a++] = "avi"; }
	argv[a++] = out;
	S.stopped = 0;
	if (!(f = run(argv, &pid))) return fail(errno, 20);
	S.busy = p->busy = 1;
	S.pid = pid;
	if (S.stopped) kill(pid, SIGTERM);
	while (fgets(line, sizeof line, f)) {
		if (sscanf(line, "frame=%lld", (long long *)&frame) == 1 && cb.status)
			cb.status((Status){ frame * 100.0 / n }, 0, 0, frame);
		if (!strncmp(line, "progress=end", 12)) end = 1;
	}
	rc = finish(f, pid);
	S.pid = 0;
	S.busy = p->busy = 0;
	if (S.stopped) { if (cb.complete) cb.complete(1, 0, 0, frame); return 0; }
	if (!end || rc > 0) {
		fail(rc > 0 ? rc : EIO, 20);
		if (cb.complete) cb.complete(2, S.sysErr, S.custErr, frame);
		return S.sysErr;
	}
	if (cb.complete) cb.complete(0, 0, 0, frame);
	return 0;
}
