/* Stand-in for the Windows DLL entry points the code imports: advapi32 OpenProcessToken and kernel32 CloseHandle
   (Sollanor.WinForms InstanceControl), user32 GetKeyState (PrileLin Form1), user32 ShowWindow, SetWindowPos,
   SystemParametersInfo and winmm PlaySound (PrileLin InfoletPopupForm). Built by Sollanor.WinForms.csproj into
   libwin32stub.so, to which Mono's dllmap (Sollanor.WinForms.dll.config, InfoletNews.exe.config) sends those DLLs. */
#include <stdio.h>
#include <stdint.h>
#include <string.h>
#include <pthread.h>
#include <unistd.h>
#include <sys/stat.h>
#include <sys/wait.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>
#include <X11/keysym.h>

/* A Mono 6.8 process handle (Process.Handle) points at a MonoW32Handle (mono/metadata/w32handle.h); its specific
   data, a MonoW32HandleProcess, starts with the pid. */
struct mono_handle
{
	int type, ref, signalled, in_use;
	pthread_mutex_t signal_mutex;
	pthread_cond_t signal_cond;
	pid_t *process;
};
#define MONO_W32TYPE_PROCESS 4

/* The token is the process owner's uid: Mono's WindowsIdentity(IntPtr) on Unix takes its token as a uid. */
int OpenProcessToken(struct mono_handle *process, unsigned access, intptr_t *token)
{
	char path[32];
	struct stat st;
	if (process->type != MONO_W32TYPE_PROCESS)
		return 0;
	snprintf(path, sizeof(path), "/proc/%d", (int)*process->process);
	if (stat(path, &st) != 0)
		return 0;
	*token = st.st_uid;
	return 1;
}

/* A uid token holds nothing to free. */
int CloseHandle(intptr_t handle)
{
	return 1;
}

static Display *display;

static Display *Open()
{
	if (display == NULL)
		display = XOpenDisplay(NULL);
	return display;
}

/* The top-level X window of a Mono control: Control.Handle is Mono's client window, a child of that window. */
static Window Outer(Window window)
{
	Window root, parent, *children;
	unsigned int count;
	XQueryTree(display, window, &root, &parent, &children, &count);
	if (children != NULL)
		XFree(children);
	return parent;
}

/* Virtual-key codes the code asks about, with their X key symbols. */
static const struct { int vk; KeySym sym; } keys[] =
{
	{ 0xA0, XK_Shift_L }, { 0xA1, XK_Shift_R }, { 0xA2, XK_Control_L }, { 0xA3, XK_Control_R }, { 0xA4, XK_Alt_L }
};

/* The high bit (0x8000) tells that the key is down. */
short GetKeyState(int vk)
{
	char map[32];
	KeyCode code;
	unsigned int i;
	if (Open() == NULL)
		return 0;
	for (i = 0; i < sizeof(keys) / sizeof(keys[0]); i++)
		if (keys[i].vk == vk)
		{
			code = XKeysymToKeycode(display, keys[i].sym);
			XQueryKeymap(display, map);
			return (map[code / 8] >> (code % 8)) & 1 ? (short)0x8000 : 0;
		}
	return 0;
}

/* Mono's embedding API, exported by the mono program that loads this library. */
void *mono_image_loaded(const char *name);
void *mono_class_from_name(void *image, const char *name_space, const char *name);
void *mono_class_get_method_from_name(void *klass, const char *name, int count);
void *mono_class_get_field_from_name(void *klass, const char *name);
void mono_field_get_value(void *object, void *field, void *value);
void mono_field_set_value(void *object, void *field, void *value);
void *mono_runtime_invoke(void *method, void *object, void **params, void **exc);

/* Shows without activating, or hides (SW_HIDE, 0), the control behind the handle; answers whether it was visible.
   Mono 6.8 paints a window only when it has mapped it itself, so this does what Windows' WM_SHOWWINDOW does to a
   WinForms control there: sets Control.is_visible and has XplatUI.SetVisible(handle, visible, activate) map or
   unmap its X windows; Form.Visible=true would also focus the form. */
int ShowWindow(void *handle, int show)
{
	void *forms = mono_image_loaded("System.Windows.Forms");
	void *control_class = mono_class_from_name(forms, "System.Windows.Forms", "Control");
	void *visible_field = mono_class_get_field_from_name(control_class, "is_visible");
	void *args[3];
	void *control;
	char visible = show != 0, activate = 0, before = 0;
	args[0] = &handle;
	control = mono_runtime_invoke(mono_class_get_method_from_name(control_class, "FromHandle", 1), NULL, args, NULL);
	if (control == NULL)
		return 0;
	mono_field_get_value(control, visible_field, &before);
	mono_field_set_value(control, visible_field, &visible);
	args[1] = &visible;
	args[2] = &activate;
	mono_runtime_invoke(mono_class_get_method_from_name(mono_class_from_name(forms, "System.Windows.Forms", "XplatUI"),
		"SetVisible", 3), NULL, args, NULL);
	return before;
}

/* Moves, sizes (X windows have at least one pixel each way) and raises the window. */
int SetWindowPos(Window window, int after, int x, int y, int cx, int cy, int flags)
{
	if (Open() == NULL)
		return 0;
	window = Outer(window);
	XMoveResizeWindow(display, window, x, y, cx > 0 ? cx : 1, cy > 0 ? cy : 1);
	XRaiseWindow(display, window);
	XSync(display, False);
	return 1;
}

/* SPI_GETWORKAREA (48): the screen less the desktop's panels (_NET_WORKAREA), as left, top, right, bottom. */
int SystemParametersInfo(int action, int param, int *rect, int winini)
{
	Atom type;
	int format;
	unsigned long count, after;
	long *area = NULL;
	if (action != 48 || Open() == NULL)
		return 0;
	rect[0] = 0;
	rect[1] = 0;
	rect[2] = DisplayWidth(display, DefaultScreen(display));
	rect[3] = DisplayHeight(display, DefaultScreen(display));
	if (XGetWindowProperty(display, DefaultRootWindow(display), XInternAtom(display, "_NET_WORKAREA", False), 0, 4,
		False, XA_CARDINAL, &type, &format, &count, &after, (unsigned char **)&area) == Success && count == 4)
	{
		rect[0] = area[0];
		rect[1] = area[1];
		rect[2] = area[0] + area[2];
		rect[3] = area[1] + area[3];
	}
	if (area != NULL)
		XFree(area);
	return 1;
}

/* Plays the freedesktop theme's sound for a Windows sound name (DeviceConnect: device-added) with paplay and waits for
   it (the code plays synchronously); answers 0 when the theme has no such sound or it could not be played. */
int PlaySound(const char *name, int module, int flags)
{
	char path[256];
	pid_t child;
	int status;
	snprintf(path, sizeof(path), "/usr/share/sounds/freedesktop/stereo/%s.oga",
		strcmp(name, "DeviceConnect") == 0 ? "device-added" : name);
	if (access(path, R_OK) != 0)
		return 0;
	child = fork();
	if (child == 0)
	{
		execlp("paplay", "paplay", path, (char *)NULL);
		_exit(127);
	}
	return child > 0 && waitpid(child, &status, 0) == child && WIFEXITED(status) && WEXITSTATUS(status) == 0;
}
