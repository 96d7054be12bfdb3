// Stand-in for AdoServerConnectorV3.dll, NexusDB's native server connector. The code never calls it:
// ServerInfo only checks that the file lies beside the program before it sets NexusNative (Native=True).
// The NexusDB stand-in (stubs/NexusDB) connects to MariaDB itself, so this assembly is empty.
