/*
 * STAND-IN for the Receiver's settings store, Configuration.dll (loaded by Mono as
 * libConfiguration.so). Only the entry points the control panel calls. It is a real store, kept
 * in two plain text files in the folder named by OBROTRO_CONFIG_STORE (default
 * ~/.local/share/ObrotroConfiguration): machine.txt (the machine part, Local = TRUE) and user.txt
 * (the user part, Local = FALSE). Each line is "Name=Value", e.g. "Inventory\{guid}\Name=Viewer";
 * names are paths split by backslashes and match whatever their case; a container is any path
 * that has values beneath it; "#" lines are comments; "\n" in a value stands for a line break;
 * booleans read true/false (or 1/0) and numbers read decimal or 0x hex. Reading the user part
 * falls back to the machine part, and so does listing its containers. Strings are UTF-8.
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

typedef int BOOL;

static void store_file(BOOL local, char *path, size_t size)
{
    const char *folder = getenv("OBROTRO_CONFIG_STORE");
    if (folder && *folder)
        snprintf(path, size, "%s/%s", folder, local ? "machine.txt" : "user.txt");
    else
        snprintf(path, size, "%s/.local/share/ObrotroConfiguration/%s", getenv("HOME"), local ? "machine.txt" : "user.txt");
}

/* Skips leading backslashes: "\Inventory\x" and "Inventory\x" are the same name. */
static const char *bare(const char *name)
{
    while (*name == '\\')
        name++;
    return name;
}

/* Reads a whole file; NULL when it does not exist. */
static char *slurp(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *text = malloc(n + 1);
    n = (long)fread(text, 1, n, f);
    text[n] = 0;
    fclose(f);
    return text;
}

/* Splits a line into its trimmed name and its value (in place); 0 for comments and blanks. */
static int split(char *line, char **name, char **value)
{
    char *eq = strchr(line, '=');
    while (isspace((unsigned char)*line))
        line++;
    if (!eq || *line == '#')
        return 0;
    char *end = eq;
    while (end > line && isspace((unsigned char)end[-1]))
        end--;
    *end = 0;
    *name = (char *)bare(line);
    *value = eq + 1;
    size_t len = strlen(*value);
    while (len && ((*value)[len - 1] == '\r' || (*value)[len - 1] == '\n'))
        (*value)[--len] = 0;
    return 1;
}

/* The value of name in one part, unescaped, malloc'd; NULL when it is not there. */
static char *lookup_part(BOOL local, const char *name)
{
    char path[4096], *text, *line, *save, *n, *v, *found = NULL;
    store_file(local, path, sizeof path);
    if (!(text = slurp(path)))
        return NULL;
    for (line = strtok_r(text, "\n", &save); line; line = strtok_r(NULL, "\n", &save))
    {
        if (split(line, &n, &v) && strcasecmp(n, bare(name)) == 0)
        {
            found = malloc(strlen(v) + 1);
            char *o = found;
            for (; *v; v++)
            {
                if (v[0] == '\\' && v[1] == 'n')
                {
                    *o++ = '\n';
                    v++;
                }
                else
                    *o++ = *v;
            }
            *o = 0;
            break;
        }
    }
    free(text);
    return found;
}

static char *lookup(BOOL local, const char *name)
{
    char *value = lookup_part(local, name);
    if (!value && !local)
        value = lookup_part(1, name);
    return value;
}

static void put(FILE *out, const char *name, const char *value)
{
    fprintf(out, "%s=", bare(name));
    for (; *value; value++)
        *value == '\n' ? fputs("\\n", out) : fputc(*value, out);
    fputc('\n', out);
}

/* Writes name=value into one part, in place of the line that holds name or as a new line. */
static BOOL store(BOOL local, const char *name, const char *value)
{
    char path[4096], temp[4200], *text, *line, *save, *n, *v;
    int done = 0;
    store_file(local, path, sizeof path);
    char *slash = strrchr(path, '/');
    *slash = 0;
    mkdir(path, 0755);
    *slash = '/';
    snprintf(temp, sizeof temp, "%s.%d", path, (int)getpid());
    FILE *out = fopen(temp, "w");
    if (!out)
        return 0;
    text = slurp(path);
    for (line = text ? strtok_r(text, "\n", &save) : NULL; line; line = strtok_r(NULL, "\n", &save))
    {
        char *copy = strdup(line);
        if (!done && split(copy, &n, &v) && strcasecmp(n, bare(name)) == 0)
        {
            put(out, name, value);
            done = 1;
        }
        else
            fprintf(out, "%s\n", line);
        free(copy);
    }
    if (!done)
        put(out, name, value);
    free(text);
    fclose(out);
    /* A rename replaces the file whole, so a reader on another thread never sees half of it. */
    return rename(temp, path) == 0;
}

/* Copies text into the caller's buffer of *size characters; FALSE when it does not fit. */
static BOOL give(const char *text, char *buffer, unsigned int *size)
{
    size_t needed = strlen(text) + 1;
    BOOL fits = needed <= *size;
    if (fits)
        memcpy(buffer, text, needed);
    *size = (unsigned int)needed;
    return fits;
}

BOOL CfgGetString(BOOL Local, const char *ValueName, const char *Default, char *Value, unsigned int *cbValue)
{
    char *found = lookup(Local, ValueName);
    BOOL ok = give(found ? found : (Default ? Default : ""), Value, cbValue) && found != NULL;
    free(found);
    return ok;
}

BOOL CfgSetString(BOOL Local, const char *ValueName, const char *Value)
{
    return store(Local, ValueName, Value ? Value : "");
}

BOOL CfgGetUInt(BOOL Local, const char *ValueName, unsigned int uDefault, unsigned int *uValue)
{
    char *found = lookup(Local, ValueName);
    *uValue = found ? (unsigned int)strtoul(found, NULL, 0) : uDefault;
    free(found);
    return found != NULL;
}

BOOL CfgSetUInt(BOOL Local, const char *ValueName, unsigned int uValue)
{
    char text[16];
    snprintf(text, sizeof text, "%u", uValue);
    return store(Local, ValueName, text);
}

BOOL CfgGetBoolean(BOOL Local, const char *ValueName, BOOL bDefault, BOOL *bValue)
{
    char *found = lookup(Local, ValueName);
    *bValue = found ? (strcasecmp(found, "true") == 0 || strtoul(found, NULL, 0) != 0) : bDefault;
    free(found);
    return found != NULL;
}

BOOL CfgSetBoolean(BOOL Local, const char *ValueName, BOOL bValue)
{
    return store(Local, ValueName, bValue ? "true" : "false");
}

/* Adds to list (count entries) the containers right below root in one part, skipping repeats. */
static int containers(BOOL local, const char *root, char **list, int count, int max)
{
    char path[4096], *text, *line, *save, *n, *v;
    size_t rootLen = strlen(bare(root));
    store_file(local, path, sizeof path);
    if (!(text = slurp(path)))
        return count;
    for (line = strtok_r(text, "\n", &save); line && count < max; line = strtok_r(NULL, "\n", &save))
    {
        if (!split(line, &n, &v) || strncasecmp(n, bare(root), rootLen) != 0 || n[rootLen] != '\\')
            continue;
        char *child = n + rootLen + 1, *end = strchr(child, '\\');
        if (!end || end == child)
            continue;
        *end = 0;
        int seen = 0;
        for (int i = 0; i < count && !seen; i++)
            seen = strcasecmp(list[i], child) == 0;
        if (!seen)
            list[count++] = strdup(child);
    }
    free(text);
    return count;
}

BOOL CfgEnumContainers(BOOL Local, const char *RootContainer, unsigned int uIndex, char *ContainerName, unsigned int *cbContainerName)
{
    char *list[1024];
    int count = containers(Local, RootContainer, list, 0, 1024);
    if (!Local)
        count = containers(1, RootContainer, list, count, 1024);
    BOOL ok = uIndex < (unsigned int)count && give(list[uIndex], ContainerName, cbContainerName);
    for (int i = 0; i < count; i++)
        free(list[i]);
    return ok;
}
