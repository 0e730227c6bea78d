/*
 * Chooses once per run whether the device gets high quality, by timing frames. Start schedules a
 * flag through Invoke after 0.1 s. Update then skips two frames and sums the frame times of the
 * next 60. Calculate compares that total with fixed limits, and in the band between them it uses
 * the hardware score from GetGrade and the check from HasHighEndGPU. Unless S.qualityOverwritten
 * is set, the result goes to S.qualityHigh, is sent through GA.API.Design.NewEvent with the device
 * and GPU names, and is stored with S.Save().
 */
using UnityEngine;

public class DeviceChecking : MonoBehaviour
{
    int       delayedFrames = 2;
    bool      startFPS;
    float     totalTime;
    int       fpscounted;

    void Start()
    {
        Invoke("WaitAndStartFPSCount", 0.1f);
    }

    void WaitAndStartFPSCount()
    {
        startFPS = true;
    }

    void Update()
    {
        if (!startFPS)
            return;

        if (delayedFrames > 0)
        {
            delayedFrames--;
            return;
        }


        totalTime += Time.deltaTime;
        fpscounted++;

        // fpscounted reaches 60 on the sixtieth timed frame, so totalTime holds the time of 60
        // frames.
        if (fpscounted > 59)
        {
            // Disabling the component stops further Update calls, so Calculate runs only once.
            enabled = false;
            Calculate();
            return;
        }
    }

    void Calculate()
    {
        // Both checks run even when S.qualityOverwritten is set, but their results only matter in
        // the 2–2.3 s band.
        int grade = GetGrade();
        bool highEndGpu = HasHighEndGPU();
        if (!S.qualityOverwritten)
        {

            // For 60 frames, under 2 s means above 30 fps and gives high quality, and over 2.3 s
            // (about 26 fps) gives low. A total in between needs a grade above 8 and a high-end
            // GPU.
            if (totalTime < 2)
                S.qualityHigh = true;
            else if (totalTime > 2.3f)
                S.qualityHigh = false;
            else
                S.qualityHigh = grade > 8 && highEndGpu;

            if(S.qualityHigh)
                GA.API.Design.NewEvent("HQ:"+SystemInfo.deviceName+ " "+SystemInfo.deviceModel+" "+SystemInfo.graphicsDeviceName, totalTime);
            else
                GA.API.Design.NewEvent("LQ:" + SystemInfo.deviceName + " " + SystemInfo.deviceModel + " " + SystemInfo.graphicsDeviceName, totalTime);
            S.Save();
        }

    }

    bool HasHighEndGPU()
    {
        bool ok = false;
        int gpu = GetNumberFromString(SystemInfo.graphicsDeviceName);
        // A name with no digits parses as 0. Both that and any number up to 20 become 10000, which
        // passes every vendor threshold below. For example, a name containing 320 with a vendor
        // matching "Qualcom" gives 320 > 205, true.
        if (gpu <= 20)
            gpu = 10000;

        if (SystemInfo.deviceType == DeviceType.Console) return true;
        if (SystemInfo.deviceType == DeviceType.Desktop) return true;

        if (SystemInfo.graphicsDeviceVendor.IndexOf("Imagination") >= 0)
            ok = (gpu > 540);
        else if (SystemInfo.graphicsDeviceVendor.IndexOf("Qualcom") >= 0)
            ok = (gpu > 205);
        else if (SystemInfo.graphicsDeviceVendor.IndexOf("ARM") >= 0)
            ok = (gpu > 300);
        else if (SystemInfo.graphicsDeviceVendor.IndexOf("Broadcom") >= 0)
            ok = (gpu > 2763);
        else if (SystemInfo.graphicsDeviceVendor.IndexOf("NVIDIA") >= 0)
            return true;
        else
            ok = false;

        return (ok);
    }

    int GetGrade()
    {
        // Memory example: 2048 MB gives 10 + 2. Exactly 400 MB matches no band and gives 0 + 2,
        // and 300–399 MB gives -10 + 2 = -8.
        int grade = 0;
        if (SystemInfo.systemMemorySize >= 1024)
            grade = 10;

        if (SystemInfo.systemMemorySize < 400)
            grade = -10;

        if (SystemInfo.systemMemorySize > 400 && SystemInfo.systemMemorySize <= 550)
            grade = 2;
        if (SystemInfo.systemMemorySize > 550 && SystemInfo.systemMemorySize <= 700)
            grade = 4;
        if (SystemInfo.systemMemorySize > 700 && SystemInfo.systemMemorySize < 1024)
            grade = 6;
        if (SystemInfo.systemMemorySize >= 300)
            grade += 2;
        if (SystemInfo.systemMemorySize < 170)
            grade = -1;

        if (SystemInfo.processorCount == 1)
            grade-=3;
        // Two processors change nothing, and three or more add their own count.
        if (SystemInfo.processorCount >= 3)
            grade += SystemInfo.processorCount;

        if (SystemInfo.supportsShadows)
            grade += 3;

        if (SystemInfo.npotSupport == NPOTSupport.Restricted)
            grade -= 3;
        if (SystemInfo.npotSupport == NPOTSupport.None)
            grade -= 6;

        int version = GetNumberFromString(SystemInfo.graphicsDeviceVersion);
        if (version >= 3)
            grade += 2;
        if (version == 1)
            grade -= 2;

        if (SystemInfo.maxTextureSize < 4000)
            grade -= 2;
        else if (SystemInfo.maxTextureSize > 5000)
            grade += 2;

        if (SystemInfo.graphicsShaderLevel < 30)
            grade -= 3;
        else if (SystemInfo.graphicsShaderLevel >= 40)
            grade += 3;
        

        return grade;
    }

    int getAPIFromString(string operatingSystem)
    {
        // Text containing "API-19" gives 19. The result is -1 if the marker is absent or the two
        // characters after it are not a number.
        int i = operatingSystem.IndexOf("API-");
        if (i == -1)
            return -1;

        string numbers = operatingSystem.Substring(i+4, 2);
        int api = 0;
        bool works = int.TryParse(numbers, out api);
        if (works)
            return api;
        else
            return -1;
    }

    int GetNumberFromString(string stringToParse)
    {
        // Returns the first run of consecutive digits as an int, so "abc 12.5" gives 12. Text with
        // no digits, or a run too large for an int, gives 0 because TryParse fails.
        int val = 0;
        string digits = string.Empty;
        bool start = char.IsDigit(stringToParse[0]);

        for (int i = 0; i < stringToParse.Length; i++)
        {
            if (char.IsDigit(stringToParse[i]))
            {
                if (start)
                    digits += stringToParse[i];
                else
                {
                    digits=stringToParse[i].ToString();
                    start = true;
                }
            }
            else if (start) break;
        }
        
        int.TryParse(digits, out val);
        return val;
    }
}
