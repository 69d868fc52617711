/*
 * Stand-in for Windows' iphlpapi.dll, built as libiphlpapi.so beside StationMonitor.exe: SendARP
 * only, in the form that NetworkUtils.GetMacAddress declares. It reads the kernel's neighbour table
 * (/proc/net/arp); when the address is not there, it sends a datagram to it so that the kernel
 * resolves it, and looks again for about a second.
 */
#include <arpa/inet.h>
#include <stdio.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define ERROR_BAD_NET_NAME 67

static int lookup(const char *ip, unsigned char *mac)
{
	char line[256], addr[64], hw[64];
	unsigned flags;
	int found = 0;
	FILE *f = fopen("/proc/net/arp", "r");

	if (!f)
		return 0;
	while (!found && fgets(line, sizeof line, f))
		if (sscanf(line, "%63s %*s %x %63s", addr, &flags, hw) == 3 && (flags & 2) && !strcmp(addr, ip))
			found = sscanf(hw, "%hhx:%hhx:%hhx:%hhx:%hhx:%hhx", mac, mac + 1, mac + 2, mac + 3, mac + 4, mac + 5) == 6;
	fclose(f);
	return found;
}

/* DestIP holds the address bytes in network order, as they lie in memory. */
int SendARP(unsigned int dest, unsigned int src, unsigned char *mac, int *len)
{
	struct sockaddr_in to = { .sin_family = AF_INET, .sin_port = htons(9) };
	char ip[INET_ADDRSTRLEN];
	unsigned char found[6];
	int i, s;

	to.sin_addr.s_addr = dest;
	inet_ntop(AF_INET, &to.sin_addr, ip, sizeof ip);
	for (i = 0; !lookup(ip, found); i++) {
		if (i == 20)
			return ERROR_BAD_NET_NAME;
		if (i == 0 && (s = socket(AF_INET, SOCK_DGRAM, 0)) >= 0) {
			sendto(s, "", 0, 0, (struct sockaddr *)&to, sizeof to);
			close(s);
		}
		usleep(50000);
	}
	memcpy(mac, found, 6);
	*len = 6;
	return 0;
}
