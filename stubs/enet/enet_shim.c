/*
 * enet_shim.c -- STAND-IN for the modified ENet "enet.dll" the editor P/Invokes
 * (src/DRARORONetDLLImports.cs). Not the original library: a thin forwarding layer over
 * Debian's stock libenet 1.3.x, built as libenet_shim.so (map enet.dll to it in Mono's dllmap).
 *
 * Every entry point the C# code imports is exported here by name (so `nm -D` shows all of them)
 * and forwarded to the real libenet function of the same name, looked up with dlsym in
 * libenet.so.7 (Debian package libenet7), which is loaded on first use (see libenet() below). Differences from stock ENet that this shim papers over:
 *   - enet_host_create takes 6 arguments: a leading pre-allocated host pointer (the editor always
 *     passes NULL). It is ignored; a fresh host is created by stock enet_host_create.
 *   - enet_peer_get_connection_state(peer) is new: returns peer->state (0..9), or -1 for NULL.
 *   - The C# side marshals ENetAddress as 6 bytes (stock struct is 8 with padding), so addresses
 *     that libenet copies whole are first copied into a full local ENetAddress.
 *   - ENetBuffer is declared in C# with the Windows layout {dataLength@0, data@8}; the socket
 *     send/receive wrappers translate to the Linux layout {data, dataLength}.
 *   - enet_peer_receive is imported with the pre-1.3 signature (peer, channelID by value); the
 *     wrapper passes a local out-channel to the 1.3 function and ignores the requested channel.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
/* Hide the stock prototypes whose signatures the modified ENet changed. */
#define enet_host_create  stock_enet_host_create
#define enet_peer_receive stock_enet_peer_receive
#include <enet/enet.h>
#undef enet_host_create
#undef enet_peer_receive

#define EXPORT __attribute__((visibility("default")))

/*
 * The real libenet is opened at run time with RTLD_DEEPBIND and NOT linked as a dependency:
 * libenet calls some of its own exported functions internally (enet_socket_send/receive,
 * enet_peer_receive, ...), and Mono loads this shim RTLD_GLOBAL, so those internal calls would
 * otherwise land on the wrappers below, some of which have different (modified-ENet) signatures.
 * DEEPBIND makes libenet resolve its own names first.
 */
static void *libenet(void)
{
    static void *h;
    if (!h) h = dlopen("libenet.so.7", RTLD_NOW | RTLD_LOCAL | RTLD_DEEPBIND);
    if (!h) h = dlopen("libenet.so", RTLD_NOW | RTLD_LOCAL | RTLD_DEEPBIND);
    if (!h) {
        fprintf(stderr, "enet_shim: cannot load libenet: %s\n", dlerror());
        abort();
    }
    return h;
}

/* Resolve the libenet function of the same name once; abort loudly if it is missing. */
#define REAL(type, name)                                                     \
    static __typeof__(type) real_;                                           \
    if (!real_) {                                                            \
        real_ = (type)dlsym(libenet(), name);                                \
        if (!real_) {                                                        \
            fprintf(stderr, "enet_shim: %s not found in libenet\n", name); \
            abort();                                                         \
        }                                                                    \
    }

/* Copy a 6-byte C# address (host@0, port@4) into a full ENetAddress. */
static const ENetAddress *addr6(const void *in, ENetAddress *out)
{
    if (!in) return NULL;
    memset(out, 0, sizeof *out);
    memcpy(&out->host, in, 4);
    memcpy(&out->port, (const char *)in + 4, 2);
    return out;
}

/* ENetBuffer as the C# side lays it out (Windows ENet order). */
typedef struct { size_t dataLength; void *data; } WinBuffer;

static ENetBuffer *to_linux_buffers(const WinBuffer *w, size_t n)
{
    ENetBuffer *b = calloc(n ? n : 1, sizeof *b);
    for (size_t i = 0; b && i < n; i++) { b[i].data = w[i].data; b[i].dataLength = w[i].dataLength; }
    return b;
}

/* ---- modified / custom entry points ---- */

EXPORT ENetHost *enet_host_create(ENetHost *preAllocatedHost, const ENetAddress *address,
                                  size_t peerCount, size_t channelLimit,
                                  enet_uint32 incomingBandwidth, enet_uint32 outgoingBandwidth)
{
    REAL(ENetHost *(*)(const ENetAddress *, size_t, size_t, enet_uint32, enet_uint32), "enet_host_create");
    ENetAddress a;
    (void)preAllocatedHost; /* ignored: stock ENet allocates the host itself */
    return real_(addr6(address, &a), peerCount, channelLimit, incomingBandwidth, outgoingBandwidth);
}

EXPORT int enet_peer_get_connection_state(ENetPeer *peer)
{
    return peer ? (int)peer->state : -1; /* -1 = ConnectionState.InvalidHandle */
}

EXPORT ENetPacket *enet_peer_receive(ENetPeer *peer, enet_uint8 channelID)
{
    REAL(ENetPacket *(*)(ENetPeer *, enet_uint8 *), "enet_peer_receive");
    enet_uint8 got = channelID;
    return real_(peer, &got);
}

/* ---- wrappers that fix the 6-byte address or the buffer layout ---- */

EXPORT ENetPeer *enet_host_connect(ENetHost *host, const ENetAddress *address, size_t channelCount, enet_uint32 data)
{
    REAL(ENetPeer *(*)(ENetHost *, const ENetAddress *, size_t, enet_uint32), "enet_host_connect");
    ENetAddress a;
    return real_(host, addr6(address, &a), channelCount, data);
}

EXPORT int enet_socket_connect(ENetSocket s, const ENetAddress *address)
{
    REAL(int (*)(ENetSocket, const ENetAddress *), "enet_socket_connect");
    ENetAddress a;
    return real_(s, addr6(address, &a));
}

EXPORT int enet_socket_send(ENetSocket s, const ENetAddress *address, const ENetBuffer *buffers, size_t n)
{
    REAL(int (*)(ENetSocket, const ENetAddress *, const ENetBuffer *, size_t), "enet_socket_send");
    ENetAddress a;
    ENetBuffer *b = to_linux_buffers((const WinBuffer *)buffers, n);
    int r = b ? real_(s, addr6(address, &a), b, n) : -1;
    free(b);
    return r;
}

EXPORT int enet_socket_receive(ENetSocket s, ENetAddress *address, ENetBuffer *buffers, size_t n)
{
    REAL(int (*)(ENetSocket, ENetAddress *, ENetBuffer *, size_t), "enet_socket_receive");
    ENetAddress a;
    ENetBuffer *b = to_linux_buffers((const WinBuffer *)buffers, n);
    int r = b ? real_(s, address ? &a : NULL, b, n) : -1;
    free(b);
    if (address && r > 0) { memcpy(address, &a.host, 4); memcpy((char *)address + 4, &a.port, 2); }
    return r;
}

/* ---- plain forwarders (same signature as stock ENet 1.3) ---- */

/* FWDn: forwarder returning a value; VFWDn: forwarder for a void function. */
#define FWD0(ret, name)             EXPORT ret name(void) { REAL(ret (*)(void), #name); return real_(); }
#define FWD1(ret, name, t1)         EXPORT ret name(t1 a) { REAL(ret (*)(t1), #name); return real_(a); }
#define FWD2(ret, name, t1, t2)     EXPORT ret name(t1 a, t2 b) { REAL(ret (*)(t1, t2), #name); return real_(a, b); }
#define FWD3(ret, name, t1, t2, t3) EXPORT ret name(t1 a, t2 b, t3 c) { REAL(ret (*)(t1, t2, t3), #name); return real_(a, b, c); }
#define VFWD0(name)             EXPORT void name(void) { REAL(void (*)(void), #name); real_(); }
#define VFWD1(name, t1)         EXPORT void name(t1 a) { REAL(void (*)(t1), #name); real_(a); }
#define VFWD2(name, t1, t2)     EXPORT void name(t1 a, t2 b) { REAL(void (*)(t1, t2), #name); real_(a, b); }
#define VFWD3(name, t1, t2, t3) EXPORT void name(t1 a, t2 b, t3 c) { REAL(void (*)(t1, t2, t3), #name); real_(a, b, c); }
#define VFWD4(name, t1, t2, t3, t4) \
    EXPORT void name(t1 a, t2 b, t3 c, t4 d) { REAL(void (*)(t1, t2, t3, t4), #name); real_(a, b, c, d); }

FWD0(int, enet_initialize)
VFWD0(enet_deinitialize)
FWD0(enet_uint32, enet_time_get)
VFWD1(enet_time_set, enet_uint32)
FWD1(ENetSocket, enet_socket_create, ENetSocketType)
FWD2(ENetSocket, enet_socket_accept, ENetSocket, ENetAddress *)
FWD3(int, enet_socket_wait, ENetSocket, enet_uint32 *, enet_uint32)
FWD3(int, enet_socket_set_option, ENetSocket, ENetSocketOption, int)
VFWD1(enet_socket_destroy, ENetSocket)
FWD2(int, enet_address_set_host, ENetAddress *, const char *)
FWD3(int, enet_address_get_host_ip, const ENetAddress *, char *, size_t)
FWD3(int, enet_address_get_host, const ENetAddress *, char *, size_t)
FWD3(ENetPacket *, enet_packet_create, const void *, size_t, enet_uint32)
VFWD1(enet_packet_destroy, ENetPacket *)
FWD2(int, enet_packet_resize, ENetPacket *, size_t)
VFWD1(enet_host_destroy, ENetHost *)
FWD2(int, enet_host_check_events, ENetHost *, ENetEvent *)
FWD3(int, enet_host_service, ENetHost *, ENetEvent *, enet_uint32)
VFWD1(enet_host_flush, ENetHost *)
VFWD3(enet_host_broadcast, ENetHost *, enet_uint8, ENetPacket *)
VFWD3(enet_host_bandwidth_limit, ENetHost *, enet_uint32, enet_uint32)
FWD3(int, enet_peer_send, ENetPeer *, enet_uint8, ENetPacket *)
VFWD1(enet_peer_ping, ENetPeer *)
VFWD1(enet_peer_reset, ENetPeer *)
VFWD2(enet_peer_disconnect, ENetPeer *, enet_uint32)
VFWD2(enet_peer_disconnect_now, ENetPeer *, enet_uint32)
VFWD2(enet_peer_disconnect_later, ENetPeer *, enet_uint32)
VFWD4(enet_peer_throttle_configure, ENetPeer *, enet_uint32, enet_uint32, enet_uint32)
