/*
 * Stand-in for the Windows netapi32 library, for machines that lack it: NetServerEnum lists one
 * server, this machine, as "localhost"; NetApiBufferFree frees the buffer that it returned.
 * Strings are UTF-16, as the callers marshal them.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define NERR_Success 0
#define ERROR_NOT_ENOUGH_MEMORY 8
#define ERROR_INVALID_LEVEL 124
#define PLATFORM_ID_NT 500

typedef struct
{
    uint32_t sv100_platform_id;
    uint16_t *sv100_name;
} SERVER_INFO_100;

static const uint16_t this_machine[] = { 'l', 'o', 'c', 'a', 'l', 'h', 'o', 's', 't', 0 };

int NetServerEnum(const uint16_t *servername, uint32_t level, void **bufptr, int32_t prefmaxlen,
                  uint32_t *entriesread, uint32_t *totalentries, uint32_t servertype,
                  const uint16_t *domain, uint32_t *resume_handle)
{
    SERVER_INFO_100 *info;

    if (level != 100)
        return ERROR_INVALID_LEVEL;
    info = malloc(sizeof *info + sizeof this_machine);
    if (info == NULL)
        return ERROR_NOT_ENOUGH_MEMORY;
    info->sv100_platform_id = PLATFORM_ID_NT;
    info->sv100_name = (uint16_t *)(info + 1);
    memcpy(info->sv100_name, this_machine, sizeof this_machine);
    *bufptr = info;
    *entriesread = 1;
    *totalentries = 1;
    return NERR_Success;
}

int NetApiBufferFree(void *buffer)
{
    free(buffer);
    return NERR_Success;
}
