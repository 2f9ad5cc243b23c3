/*
 * zlib_shim.c -- STAND-IN for the "ZLibCompressor.dll" the editor P/Invokes
 * (src/PackFiles/PackFileReader.cs, DllImport "ZLibCompressor.dll", EntryPoint "Uncompress").
 * Not the original library: built as libZLibCompressor.so over Debian's zlib (zlib1g).
 *
 *   int Uncompress(const unsigned char *src, int srcLen, unsigned char *dst, int dstLen)
 *
 * Inflates the zlib stream src[0..srcLen) into dst[0..dstLen) with zlib's uncompress() and
 * returns the number of bytes written. On any failure it returns a negative number (the zlib
 * error code, or -1 for bad arguments); the caller keeps the result only when the return value
 * equals the expected raw size, so a negative value always counts as failure there.
 */
#include <zlib.h>

__attribute__((visibility("default")))
int Uncompress(const unsigned char *src, int srcLen, unsigned char *dst, int dstLen)
{
    if (!src || !dst || srcLen < 0 || dstLen < 0)
        return -1;
    uLongf written = (uLongf)dstLen;
    int rc = uncompress(dst, &written, src, (uLong)srcLen);
    if (rc != Z_OK)
        return rc < 0 ? rc : -1;
    return (int)written;
}
