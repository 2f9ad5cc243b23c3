/*
 * engine.c -- STAND-IN for the game engine (engine_stub). The real engine is not rebuilt; this
 * plain program only speaks the editor's ENet protocol so the editor's engine link can be run
 * and tested. It renders nothing and knows no game commands.
 *
 * Command line (EnginePanel.LaunchEngine puts "-hwnd N" first, then the caller's args):
 *   engine_stub [-hwnd N] [-port N] [-bind ADDR] [-log FILE] [other engine args...]
 *     -hwnd N     window handle of the editor panel; logged and otherwise ignored
 *     -port N     UDP port to listen on (default 4000 = EngineInterface.cDefaultPort)
 *     -bind ADDR  address to listen on (default 127.0.0.1; 0.0.0.0 = all interfaces)
 *     -log FILE   also append the log lines to FILE
 *   Unknown arguments are logged and ignored. SIGTERM/SIGINT end it cleanly (exit status 0).
 *
 * Wire format (see src/EngineInterface.cs SendCommand / Process*Message, EngineConnection.cs):
 *   channel 0, editor -> engine: [u16 little-endian n][n bytes UTF-8 command text][payload bytes]
 *   channel 0, engine -> editor: plain ASCII text, no length, no NUL. This stand-in answers every
 *              command with its command text echoed back unchanged (no payload).
 *   channel 1, engine -> editor: [i16 little-endian BinaryMessageType][data]; type 1 is
 *              GetSerializedData, sent with the bytes last stored for a file when the editor sends
 *              "serializeclass <file>" with an empty payload (EngineInterface.GetSerializedClass).
 *              "serializeclass <file>" with a payload stores those bytes for <file>.
 *   channel 2, engine -> editor: ASCII debug text; one line is sent when a client connects.
 *   channel 3, engine -> editor: a command message [i32 n][n bytes text][i32 m][m bytes data]; one,
 *              "editorconnected" with no data, is sent when a client connects.
 */
#include <enet/enet.h>
#include <signal.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

enum { CH_STRING = 0, CH_BINARY = 1, CH_DEBUG = 2, CH_COMMAND = 3 };
enum { MSG_GET_SERIALIZED_DATA = 1 };

static volatile sig_atomic_t g_stop;
static FILE *g_log;

/* One stored "serializeclass" payload per file name. */
struct blob {
    char *name;
    unsigned char *data;
    size_t len;
    struct blob *next;
};
static struct blob *g_blobs;

static void on_signal(int sig) { (void)sig; g_stop = 1; }

/* Log one line to stdout and, if given, to the log file. */
static void logline(const char *fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    printf("[engine_stub] ");
    vprintf(fmt, ap);
    printf("\n");
    fflush(stdout);
    va_end(ap);
    if (g_log) {
        va_start(ap, fmt);
        fprintf(g_log, "[engine_stub] ");
        vfprintf(g_log, fmt, ap);
        fprintf(g_log, "\n");
        fflush(g_log);
        va_end(ap);
    }
}

/* Copy text with control bytes replaced, for logging only. */
static char *printable(const char *s)
{
    char *p = strdup(s);
    for (char *q = p; q && *q; q++)
        if ((unsigned char)*q < 0x20 || *q == 0x7f) *q = '?';
    return p;
}

static void send_bytes(ENetPeer *peer, enet_uint8 ch, const void *data, size_t len)
{
    ENetPacket *p = enet_packet_create(data, len, ENET_PACKET_FLAG_RELIABLE);
    if (p && enet_peer_send(peer, ch, p) < 0) {
        logline("failed to send %zu bytes on channel %u", len, ch);
        enet_packet_destroy(p);
    }
}

static void send_text(ENetPeer *peer, enet_uint8 ch, const char *text)
{
    send_bytes(peer, ch, text, strlen(text));
}

static struct blob *find_blob(const char *name)
{
    for (struct blob *b = g_blobs; b; b = b->next)
        if (strcmp(b->name, name) == 0) return b;
    return NULL;
}

static void store_blob(const char *name, const unsigned char *data, size_t len)
{
    struct blob *b = find_blob(name);
    if (!b) {
        b = calloc(1, sizeof *b);
        if (!b || !(b->name = strdup(name))) { free(b); logline("out of memory"); return; }
        b->next = g_blobs;
        g_blobs = b;
    }
    unsigned char *copy = malloc(len ? len : 1);
    if (!copy) { logline("out of memory"); return; }
    memcpy(copy, data, len);
    free(b->data);
    b->data = copy;
    b->len = len;
}

/* "serializeclass <file>" with a payload stores it; without one, sends it back on channel 1. */
static void serializeclass(ENetPeer *peer, const char *file, const unsigned char *payload, size_t plen)
{
    char *shown = printable(file);
    if (plen > 0) {
        store_blob(file, payload, plen);
        logline("stored %zu bytes for \"%s\"", plen, shown);
    } else {
        struct blob *b = find_blob(file);
        if (b) {
            unsigned char *msg = malloc(2 + b->len);
            if (msg) {
                msg[0] = MSG_GET_SERIALIZED_DATA & 0xff; /* i16 little-endian type */
                msg[1] = (MSG_GET_SERIALIZED_DATA >> 8) & 0xff;
                memcpy(msg + 2, b->data, b->len);
                send_bytes(peer, CH_BINARY, msg, 2 + b->len);
                free(msg);
                logline("sent GetSerializedData (%zu bytes) for \"%s\" on channel 1", b->len, shown);
            }
        } else {
            char line[512];
            snprintf(line, sizeof line, "engine_stub: no serialized data stored for \"%s\"", shown);
            send_text(peer, CH_DEBUG, line);
            logline("no serialized data stored for \"%s\"", shown);
        }
    }
    free(shown);
}

/* Channel 0: [u16 LE length][command text][payload]. Echo the text back, then act on it. */
static void handle_command(ENetPeer *peer, const unsigned char *data, size_t len)
{
    if (len < 2) { logline("channel 0: packet too short (%zu bytes)", len); return; }
    size_t clen = (size_t)data[0] | ((size_t)data[1] << 8);
    if (clen > len - 2) { logline("channel 0: bad command length %zu in %zu bytes", clen, len); return; }
    char *cmd = malloc(clen + 1);
    if (!cmd) return;
    memcpy(cmd, data + 2, clen);
    cmd[clen] = '\0';
    const unsigned char *payload = data + 2 + clen;
    size_t plen = len - 2 - clen;

    char *shown = printable(cmd);
    logline("command: \"%s\" (payload %zu bytes)", shown, plen);
    free(shown);

    send_text(peer, CH_STRING, cmd); /* the reply: the command text itself */

    if (strncmp(cmd, "serializeclass ", 15) == 0) {
        const char *file = cmd + 15;
        while (*file == ' ') file++;
        serializeclass(peer, file, payload, plen);
    }
    free(cmd);
}

static void usage(void)
{
    fprintf(stderr, "usage: engine_stub [-hwnd N] [-port N] [-bind ADDR] [-log FILE] [engine args...]\n");
}

int main(int argc, char **argv)
{
    unsigned long port = 4000;
    const char *bind = "127.0.0.1", *logfile = NULL, *hwnd = NULL;

    for (int i = 1; i < argc; i++) {
        int more = i + 1 < argc;
        if (strcmp(argv[i], "-hwnd") == 0 && more) hwnd = argv[++i];
        else if (strcmp(argv[i], "-port") == 0 && more) {
            char *end;
            port = strtoul(argv[++i], &end, 10);
            if (*end || port == 0 || port > 65535) { fprintf(stderr, "engine_stub: bad port %s\n", argv[i]); return 2; }
        }
        else if (strcmp(argv[i], "-bind") == 0 && more) bind = argv[++i];
        else if (strcmp(argv[i], "-log") == 0 && more) logfile = argv[++i];
        else if (strcmp(argv[i], "-h") == 0 || strcmp(argv[i], "--help") == 0) { usage(); return 0; }
        else fprintf(stderr, "engine_stub: ignoring argument %s\n", argv[i]);
    }
    if (logfile && !(g_log = fopen(logfile, "a"))) { perror(logfile); return 2; }

    struct sigaction sa;
    memset(&sa, 0, sizeof sa);
    sa.sa_handler = on_signal; /* no SA_RESTART: a signal interrupts the wait */
    sigaction(SIGTERM, &sa, NULL);
    sigaction(SIGINT, &sa, NULL);

    if (enet_initialize() != 0) { logline("enet_initialize failed"); return 1; }
    ENetAddress addr;
    memset(&addr, 0, sizeof addr);
    if (enet_address_set_host(&addr, bind) != 0) { logline("cannot resolve %s", bind); return 1; }
    addr.port = (enet_uint16)port;
    ENetHost *host = enet_host_create(&addr, 8, 0 /* max channels */, 0, 0);
    if (!host) { logline("cannot listen on %s:%lu", bind, port); enet_deinitialize(); return 1; }
    logline("listening on %s:%lu (hwnd %s)", bind, port, hwnd ? hwnd : "none");

    while (!g_stop) {
        ENetEvent ev;
        int r = enet_host_service(host, &ev, 100);
        if (r < 0) {
            if (!g_stop) { logline("enet_host_service failed"); usleep(100000); }
            continue;
        }
        if (r == 0) continue;
        char ip[64] = "?";
        if (ev.peer) enet_address_get_host_ip(&ev.peer->address, ip, sizeof ip);
        switch (ev.type) {
        case ENET_EVENT_TYPE_CONNECT: {
            char line[128];
            logline("connect from %s:%u", ip, ev.peer->address.port);
            snprintf(line, sizeof line, "engine_stub: editor connected from %s:%u", ip, ev.peer->address.port);
            send_text(ev.peer, CH_DEBUG, line);
            static const unsigned char notice[] = { 15, 0, 0, 0, 'e', 'd', 'i', 't', 'o', 'r', 'c', 'o', 'n',
                                                    'n', 'e', 'c', 't', 'e', 'd', 0, 0, 0, 0 };
            send_bytes(ev.peer, CH_COMMAND, notice, sizeof notice);
            break;
        }
        case ENET_EVENT_TYPE_DISCONNECT:
            logline("disconnect from %s:%u", ip, ev.peer->address.port);
            break;
        case ENET_EVENT_TYPE_RECEIVE:
            if (ev.channelID == CH_STRING)
                handle_command(ev.peer, ev.packet->data, ev.packet->dataLength);
            else
                logline("channel %u: %zu bytes (ignored)", ev.channelID, ev.packet->dataLength);
            enet_packet_destroy(ev.packet);
            break;
        default:
            break;
        }
    }

    logline("stopping");
    for (size_t i = 0; i < host->peerCount; i++)
        if (host->peers[i].state == ENET_PEER_STATE_CONNECTED)
            enet_peer_disconnect_now(&host->peers[i], 0);
    enet_host_flush(host);
    enet_host_destroy(host);
    enet_deinitialize();
    while (g_blobs) {
        struct blob *b = g_blobs;
        g_blobs = b->next;
        free(b->name);
        free(b->data);
        free(b);
    }
    if (g_log) fclose(g_log);
    return 0;
}
