/* Stand-in for ZKTeco's pull SDK, plcommpro.dll, and the guard-patrol device behind it.
   It is not the SDK: it keeps one device's tables and parameters in memory, so that the
   connector's tests and example run without the device. plcommpro.targets builds it into
   libplcommpro.so; PlcommproResolver.cs loads it for every DllImport of plcommpro.dll. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define MAX_FIELDS 8
#define MAX_HANDLES 64
#define ERR -1

typedef struct
{
    const char *name;
    int nfields;
    const char *fields[MAX_FIELDS];
    int nkeys;      /* a stored record with the same key fields is replaced; with none, records are added */
    int keys[2];
    int count;
    char **values;  /* count records of nfields values each */
} Table;

static Table tables[] =
{
    { "user", 7, { "CardNo", "Pin", "Password", "Group", "StartTime", "EndTime", "SuperAuthorize" }, 1, { 1 } },
    { "template", 8, { "Size", "UID", "Pin", "FingerID", "Valid", "Template", "Resverd", "EndTag" }, 2, { 2, 3 } },
    { "routelog", 7, { "Cardno", "Pin", "Verified", "DoorID", "EventType", "InOutState", "Time_second" } },
    { "routetag" },
    { "event" },
};
#define TEMPLATE (&tables[1])

static char **params;  /* name, value, name, value... */
static int nparams;
static int connected[MAX_HANDLES];

static int live(void *h)
{
    intptr_t i = (intptr_t)h;
    return i >= 1 && i <= MAX_HANDLES && connected[i - 1];
}

static char *dup(const char *s)
{
    return strdup(s ? s : "");
}

static Table *find_table(const char *name)
{
    for (size_t i = 0; i < sizeof tables / sizeof tables[0]; i++)
        if (name && strcasecmp(tables[i].name, name) == 0)
            return &tables[i];
    return NULL;
}

static int field_index(Table *t, const char *name)
{
    for (int i = 0; i < t->nfields; i++)
        if (strcasecmp(t->fields[i], name) == 0)
            return i;
    return -1;
}

static const char *param(const char *name)
{
    for (int i = 0; i < nparams; i++)
        if (strcasecmp(params[2 * i], name) == 0)
            return params[2 * i + 1];
    return "";
}

/* Parses "Field=Value" items separated by tabs, in place, into value[field];
   returns the number of items, or ERR for an item without '=' or a field the table lacks. */
static int parse_items(Table *t, char *text, char **value)
{
    char *save, *item;
    int n = 0;
    memset(value, 0, MAX_FIELDS * sizeof *value);
    if (strcmp(text, "*") == 0)
        return 0;
    for (item = strtok_r(text, "\t", &save); item; item = strtok_r(NULL, "\t", &save), n++)
    {
        char *eq = strchr(item, '=');
        int f;
        if (!eq)
            return ERR;
        *eq = '\0';
        if ((f = field_index(t, item)) < 0)
            return ERR;
        value[f] = eq + 1;
    }
    return n;
}

/* The table of a call on h, with its filter parsed in place into condition;
   NULL when h is not connected, the table is unknown or the filter is wrong. */
static Table *filtered(void *h, const char *tablename, char *filter, char **condition)
{
    Table *t = find_table(tablename);
    return live(h) && t && parse_items(t, filter, condition) >= 0 ? t : NULL;
}

static int matches(Table *t, char **record, char **condition)
{
    for (int f = 0; f < t->nfields; f++)
        if (condition[f] && strcmp(record[f], condition[f]) != 0)
            return 0;
    return 1;
}

static void store(Table *t, char **value)
{
    char size[24], **record = NULL;
    if (t == TEMPLATE && !value[0] && value[5])
    {
        snprintf(size, sizeof size, "%zu", strlen(value[5]));
        value[0] = size;
    }
    for (int r = 0; t->nkeys && r < t->count && !record; r++)
    {
        char **old = t->values + r * t->nfields;
        int same = 1;
        for (int k = 0; k < t->nkeys; k++)
            same = same && strcmp(old[t->keys[k]], value[t->keys[k]] ? value[t->keys[k]] : "") == 0;
        if (same)
            record = old;
    }
    if (!record)
    {
        t->values = realloc(t->values, (t->count + 1) * t->nfields * sizeof *t->values);
        record = t->values + t->count++ * t->nfields;
    }
    else
        for (int f = 0; f < t->nfields; f++)
            free(record[f]);
    for (int f = 0; f < t->nfields; f++)
        record[f] = dup(value[f]);
}

void *Connect(const char *parameters)
{
    char *copy = dup(parameters), *save, *item;
    const char *passwd = "";
    intptr_t h = 0;
    for (item = strtok_r(copy, ",", &save); item; item = strtok_r(NULL, ",", &save))
        if (strncasecmp(item, "passwd=", 7) == 0)
            passwd = item + 7;
    if (strcmp(passwd, param("ComPwd")) == 0)
        for (int i = 0; i < MAX_HANDLES && !h; i++)
            if (!connected[i])
            {
                connected[i] = 1;
                h = i + 1;
            }
    free(copy);
    return (void *)h;
}

void Disconnect(void *h)
{
    if (live(h))
        connected[(intptr_t)h - 1] = 0;
}

int GetRTLog(void *h, char *buffer, int buffersize)
{
    if (!live(h) || buffersize < 1)
        return ERR;
    buffer[0] = '\0';
    return 0;
}

int ControlDevice(void *h, int operationid, int param1, int param2, int param3, int param4, const char *options)
{
    return live(h) && operationid == 1 && param1 >= 1 && param1 <= 4 ? 0 : ERR;
}

int SetDeviceParam(void *h, const char *itemvalues)
{
    char *copy = dup(itemvalues), *save, *item;
    int ret = live(h) ? 0 : ERR;
    for (item = strtok_r(copy, ",", &save); item && ret == 0; item = strtok_r(NULL, ",", &save))
    {
        char *eq = strchr(item, '=');
        int i = 0;
        if (!eq)
        {
            ret = ERR;
            break;
        }
        *eq = '\0';
        while (i < nparams && strcasecmp(params[2 * i], item) != 0)
            i++;
        if (i == nparams)
        {
            params = realloc(params, 2 * ++nparams * sizeof *params);
            params[2 * i] = dup(item);
        }
        else
            free(params[2 * i + 1]);
        params[2 * i + 1] = dup(eq + 1);
    }
    free(copy);
    return ret;
}

int SetDeviceData(void *h, const char *tablename, const char *data, const char *options)
{
    Table *t = find_table(tablename);
    char *copy = dup(data), *save, *line, *value[MAX_FIELDS];
    int ret = live(h) && t ? 0 : ERR;
    for (line = strtok_r(copy, "\r\n", &save); line && ret == 0; line = strtok_r(NULL, "\r\n", &save))
        if ((ret = parse_items(t, line, value)) >= 0)
        {
            store(t, value);
            ret = 0;
        }
    free(copy);
    return ret;
}

int DeleteDeviceData(void *h, const char *tablename, const char *data, const char *options)
{
    char *copy = dup(data), *condition[MAX_FIELDS];
    Table *t = filtered(h, tablename, copy, condition);
    int kept = 0;
    if (!t)
    {
        free(copy);
        return ERR;
    }
    for (int r = 0; r < t->count; r++)
    {
        char **record = t->values + r * t->nfields;
        if (matches(t, record, condition))
            for (int f = 0; f < t->nfields; f++)
                free(record[f]);
        else
            memmove(t->values + kept++ * t->nfields, record, t->nfields * sizeof *record);
    }
    t->count = kept;
    free(copy);
    return 0;
}

int GetDeviceDataCount(void *h, const char *tablename, const char *filter, const char *options)
{
    char *copy = dup(filter), *condition[MAX_FIELDS];
    Table *t = filtered(h, tablename, copy, condition);
    int n = t ? 0 : ERR;
    for (int r = 0; t && r < t->count; r++)
        n += matches(t, t->values + r * t->nfields, condition);
    free(copy);
    return n;
}

/* Appends text to the answer; returns ERR when it won't fit with its closing NUL. */
static int append(char *buffer, int buffersize, int *used, const char *text)
{
    size_t len = strlen(text);
    if (*used + len + 1 > (size_t)buffersize)
        return ERR;
    memcpy(buffer + *used, text, len + 1);
    *used += len;
    return 0;
}

int GetDeviceData(void *h, char *buffer, int buffersize, const char *tablename, const char *filename, const char *filter, const char *options)
{
    char *names = dup(filename), *copy = dup(filter), *condition[MAX_FIELDS], *save, *name;
    Table *t = filtered(h, tablename, copy, condition);
    int asked[64], nasked = 0, n = 0, used = 0, ret = 0;
    if (!t)
        ret = ERR;
    else if (names[0] == '\0' || strcmp(names, "*") == 0)
        for (; nasked < t->nfields; nasked++)
        {
            asked[nasked] = nasked;
            ret |= append(buffer, buffersize, &used, nasked ? "," : "");
            ret |= append(buffer, buffersize, &used, t->fields[nasked]);
        }
    else
        for (name = strtok_r(names, "\t", &save); name && nasked < 64; name = strtok_r(NULL, "\t", &save))
        {
            asked[nasked] = field_index(t, name);
            ret |= append(buffer, buffersize, &used, nasked++ ? "," : "");
            ret |= append(buffer, buffersize, &used, name);
        }
    if (ret == 0)
        ret |= append(buffer, buffersize, &used, "\r\n");
    for (int r = 0; ret == 0 && r < t->count; r++)
    {
        char **record = t->values + r * t->nfields;
        if (!matches(t, record, condition))
            continue;
        for (int i = 0; i < nasked; i++)
        {
            ret |= append(buffer, buffersize, &used, i ? "," : "");
            ret |= append(buffer, buffersize, &used, asked[i] < 0 ? "" : record[asked[i]]);
        }
        ret |= append(buffer, buffersize, &used, "\r\n");
        n++;
    }
    free(names);
    free(copy);
    return ret == 0 ? n : ERR;
}
