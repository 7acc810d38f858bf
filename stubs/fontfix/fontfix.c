/*
 * Stand-in fix of the host library, not part of the program: a shim loaded with LD_PRELOAD
 * that makes libgdiplus render text drawn with a private font collection (the program's own
 * fonts) under Pango. libgdiplus gives each PrivateFontCollection an empty FcConfig and
 * attaches it to a new Pango font map, which caches the empty font list at once; the fonts
 * added later with FcConfigAppFontAddFile never reach that map. This shim remembers which
 * font map uses which FcConfig and, after each font added to such a config, tells its maps
 * that the config changed.
 * Build: gcc -shared -fPIC -O2 -o libfontfix.so fontfix.c -ldl -lpthread
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>

typedef int FcBool;
typedef unsigned char FcChar8;

#define MAX_MAPS 256

static struct { void *map; void *config; } maps[MAX_MAPS];
static int map_count;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

void pango_fc_font_map_set_config(void *fontmap, void *config)
{
    static void (*real)(void *, void *);
    if (!real)
        real = (void (*)(void *, void *))dlsym(RTLD_NEXT, "pango_fc_font_map_set_config");
    pthread_mutex_lock(&lock);
    int i;
    for (i = 0; i < map_count && maps[i].map != fontmap; i++)
        ;
    if (i < MAX_MAPS) {
        maps[i].map = fontmap;
        maps[i].config = config;
        if (i == map_count)
            map_count++;
    }
    pthread_mutex_unlock(&lock);
    real(fontmap, config);
}

FcBool FcConfigAppFontAddFile(void *config, const FcChar8 *file)
{
    static FcBool (*real)(void *, const FcChar8 *);
    static void (*changed)(void *);
    if (!real)
        real = (FcBool (*)(void *, const FcChar8 *))dlsym(RTLD_NEXT, "FcConfigAppFontAddFile");
    if (!changed)
        changed = (void (*)(void *))dlsym(RTLD_DEFAULT, "pango_fc_font_map_config_changed");
    FcBool result = real(config, file);
    pthread_mutex_lock(&lock);
    for (int i = 0; i < map_count; i++)
        if (maps[i].config == config && config && changed)
            changed(maps[i].map);
    pthread_mutex_unlock(&lock);
    return result;
}
