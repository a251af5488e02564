/* Stand-in for kernel32.dll's console calls: Mono looks kernel32.dll imports up in its own
   process, where stubs/run preloads this library. A Mono process has its console already. */
int AllocConsole(void) { return 1; }
int FreeConsole(void) { return 1; }
