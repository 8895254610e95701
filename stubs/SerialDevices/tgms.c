/*
 * Stand-in for the Topcon handheld's own library, TGMS2.dll (GMS-2), TGMS2Pro.dll (GMS-2 Pro)
 * and TGMSX.dll (GRS-1), which gps_topcon.cs calls through P/Invoke: the power of the handheld's
 * GPS receiver, its compass and tilt sensor, its laser distance meter (LDM) and its camera, and
 * the receiver's non-volatile memory. The handheld is not here; this library answers as one with
 * its devices on: each device does what it is asked while it is powered (the LDM once it is
 * initialised too), and fails while it is off. The readings are those of a handheld held level,
 * facing HANDHELD_HEADING degrees (45 when unset), its laser on a target HANDHELD_DISTANCE metres
 * away (25 when unset); compass and tilt answer in radians, as gps_topcon reads them.
 * Built once and put beside GISRecorder2.exe under the three names Mono resolves the libraries
 * by: libTGMS2.so, libTGMS2Pro.so, libTGMSX.so.
 */
#include <math.h>
#include <stdlib.h>

static int gps_on = 0, compass_on = 0, ldm_on = 0, ldm_ready = 0, camera_on = 0;

static float reading(const char *name, float unset)
{
    const char *value = getenv(name);
    return value != NULL ? (float)atof(value) : unset;
}

int TGMS2_SetGpsPowerState(int on)
{
    gps_on = on != 0;
    return 1;
}

/* clears the receiver's non-volatile memory: only while it is powered */
int TGMS2_GPSNvClear(void)
{
    return gps_on;
}

int TGMS2_SetCompassPowerState(int on)
{
    compass_on = on != 0;
    return 1;
}

int TGMS2_GetCompassValue(float *angle, unsigned short count)
{
    if (!compass_on || count == 0)
        return 0;
    *angle = reading("HANDHELD_HEADING", 45.0f) * (float)M_PI / 180.0f;
    return 1;
}

/* the tilt sensor shares the compass's power */
int TGMS2_GetTiltValue(float *x_angle, float *y_angle, unsigned short count)
{
    if (!compass_on || count == 0)
        return 0;
    *x_angle = 0.0f;
    *y_angle = 0.0f;
    return 1;
}

int TGMS2_SetLdmPowerState(int on)
{
    ldm_on = on != 0;
    if (!ldm_on)
        ldm_ready = 0;
    return 1;
}

int TGMS2_InitLdm(void)
{
    ldm_ready = ldm_on;
    return ldm_ready;
}

/* ends the LDM's session: it must be initialised again before it reads */
int TGMS2_FinishLdm(void)
{
    ldm_ready = 0;
    return 1;
}

/* the aiming beam and the beep show and sound on the handheld only: nothing to keep here */
void TGMS2_SetLdmBeamState(int on)
{
    (void)on;
}

void TGMS2_SetLdmBeepSound(int on)
{
    (void)on;
}

int TGMS2_GetLdmValue(float *distance)
{
    if (!ldm_ready)
        return 0;
    *distance = reading("HANDHELD_DISTANCE", 25.0f);
    return 1;
}

int TGMS2_SetCameraPowerState(int on)
{
    camera_on = on != 0;
    return 1;
}

/* the finder (a crosshair at x, y on the camera's picture) shows only while the camera is on */
int TGMS2_SetCameraFinder(int on, unsigned int x, unsigned int y)
{
    (void)on;
    (void)x;
    (void)y;
    return camera_on;
}
