/*
 * Finds peaks in a spectrum display and keeps them as a linked list of Signal objects that fade
 * out unless seen again. FindSignals scans the display rows in stretches bounded by the pixel
 * positions of the known signals. It hands each local peak above zero to HandleSignal, then runs a
 * Persist check on the node that ends the stretch and drops it on failure. Update raises a
 * signal's reputation each time it is seen, and Persist lowers it on every check. FindAvailables
 * reads the list as it stands to mark free frequencies between neighbours and toward the band
 * edges.
 */
using System;
using Utilities;

namespace DralaZa.SpectrumSource
{
  public class Signal
  {
    internal long freq_Hz;    //frequency of signal in Hz
    internal float val;       //amplitude of signal at time of last update
    internal float prevval;   //previous amplitude of signal (only if checking multiple signals at once)
    internal float maxval;    //max amplitude this signal has seen recently
    internal double reputation; //stronger signals are more likely to be permanent
    internal double averagereputation; //average of the reputation from when a signal claims to exist to when it fades
    internal ulong creationtime;    //time this signal was created
    internal ulong lastupdatetime;  //last time the amplitude of this signal was updated, for persistence purposes
    internal int persistencechecks; //how many persistence checks it has passed. also used to keep track of average reputation
    /// <summary>
    /// Free frequency on the side toward the previous list node (or toward a band edge for the
    /// first node), or 0 when the gap is under the minimum separation.
    /// </summary>
    internal long nextupperavailable_Hz;
    /// <summary>
    /// Free frequency on the side toward the next list node (or toward a band edge for the last
    /// node), or 0.
    /// </summary>
    internal long nextloweravailable_Hz;
    public double Reputation => reputation;
    public ulong CreationTime => creationtime;
    public ulong LastUpdateTime => lastupdatetime;
    public long Freq_Hz => freq_Hz;
    public long NextUpperAvailable_Hz => nextupperavailable_Hz;
    public long NextLowerAvailable_Hz => nextloweravailable_Hz;
    
    internal bool visible = true;
    
    public Signal(long freq_Hz, float val, ulong timestamp)
    {
      this.freq_Hz = freq_Hz;
      prevval = float.MinValue;
      this.val = maxval = val;
      creationtime = lastupdatetime = timestamp;
      reputation = 0;
      persistencechecks = 0;
      visible = true;
    }


    /// <summary>
    /// Each sighting adds ten times the amplitude-to-threshold ratio, capped at 60: an amplitude
    /// twice the threshold adds 20, so three such sightings reach the cap.
    /// </summary>
    public void Update(float val, ulong now, float threshold)
    {
      ulong oldupdtime = lastupdatetime;
      lastupdatetime = now;
      maxval = val > maxval ? val : maxval;
      float mult = val/threshold;
      reputation += mult*10;
      reputation = Math.Min(reputation, 60);
      
    }
    
    
    


    /// <summary>
    /// Each call that passes the threshold test costs 2 reputation, so a signal at the cap of 60
    /// survives 30 checks without a sighting. Times are GetTickCount64 milliseconds, as passed in
    /// by FindSignals.
    /// </summary>
    public bool Persist(ulong now, float currentThreshold)
    {
      if (maxval < currentThreshold)
      {
        return false;
      }

      persistencechecks++;

      //update the reputation running average
      averagereputation = ((persistencechecks-1) * averagereputation + reputation) / persistencechecks;
      
      ulong age = now - creationtime;
      ulong updatedelta = now-lastupdatetime;
      
      reputation -= 2;
      if (reputation > 0)
        return true;



      // Once reputation is spent, a signal younger than 300 ms with no update for 200 ms is
      // dropped; any other signal stays only if it was updated within the last second.
      if (age < 300 && updatedelta > 200)
      {
        return false;
      }

      if (updatedelta < 1000)
        return true;
      return false;
    }


    public long FreqDiff(Signal other)
    {
      return freq_Hz - other.freq_Hz;
    }
    public long FreqDiff(long otherfreq)
    {
      return freq_Hz - otherfreq;
    }
  }

  public class SignalDetection
  {
    [System.Runtime.InteropServices.DllImportAttribute("kernel32.dll", EntryPoint="GetTickCount64")]
    static extern ulong GetTickCount64();

    private static float[] kernel = new float[] { -150, 50, 100, 50, -150 };

    public static void FindSignals(SignalData sd, bool showInverse)
    {
      sd.ShowInverse = showInverse;
      var theNode = sd.sigs.First;
      Signal s;
      float minval = float.MinValue;


      int pos = 0;
      int end;
      int y = 0;
      var hpp = sd.HzPerPixel;



      int originalsigcount = sd.sigs.Count;
      // Each pass scans from pos up to the pixel of the current node, so new peaks come with the
      // known signal that bounds them; when no node is left the stretch runs to _displen.
      for (; y < sd._displen;)
      {
        s = theNode?.Value;
        end = s == null ? sd._displen : (int)sd.FreqHzToY(s.freq_Hz);

        for (y = pos; y < end; y++)
        {
          if((minval = SignalAt(sd, y)) > 0)
          {
            sd.HandleSignal(theNode, minval, sd.YToFreqHz(y), GetTickCount64());
          }
        }
        

        if (theNode != null)
        {
          // The next node is read before removal so that the walk can continue.
          if (!theNode.Value.Persist(GetTickCount64(), sd.Threshold))
          {
            var t = theNode;
            theNode = theNode.Next;
            sd.sigs.Remove(t);
          }
          else
            theNode = theNode.Next;
        }

        pos = end;
      }
      int newsigcount = sd.sigs.Count;

      // More than ten new signals in one scan thins the list by the new share: for example, 30
      // added to 10 existing gives 30/40 = 0.75.
      if (originalsigcount > 0 && newsigcount - originalsigcount > 10)
      {
        sd.ThinoutSignals(x => -1*(long)x.CreationTime, (double)(newsigcount-originalsigcount)/(double)newsigcount);
      }
      if (sd.sigs.Count > 50)
      {
        sd.ThinoutSignals(x => -1*(long)x.CreationTime, 0.5);
      }
    }

    /// <summary>
    /// Upper and lower follow list order rather than frequency: the first node's upper side faces
    /// _loHz and the last node's lower side faces _hiHz, and these swap under ShowInverse. An edge
    /// gap of at least minseparation_Hz gets its midpoint, so a first signal at 10,000 Hz with
    /// _loHz 0 gets 5,000.
    /// </summary>
    public static void FindAvailables(SignalData sd, int minseparation_Hz = 500)
    {

      bool inverse = sd.ShowInverse;
      for (var node = sd.sigs.First; node != null; node = node.Next)
      {
        var s = node.Value;
        if (node.Previous == null)
        {
          s.nextupperavailable_Hz = 0;

          if (inverse && sd._hiHz-s.freq_Hz >= minseparation_Hz)
          {
            s.nextupperavailable_Hz = s.freq_Hz + ((sd._hiHz-s.freq_Hz)/2);
          }
          if(!inverse && s.freq_Hz - sd._loHz >= minseparation_Hz)
          {
            s.nextupperavailable_Hz = s.freq_Hz - ((s.freq_Hz-sd._loHz)/2);
          }
        }
                
        if (node.Next == null)
        {
          s.nextloweravailable_Hz = 0;
          if (!inverse && sd._hiHz-s.freq_Hz >= minseparation_Hz)
          {
            s.nextloweravailable_Hz = s.freq_Hz + ((sd._hiHz-s.freq_Hz)/2);
          }
          if(inverse && s.freq_Hz - sd._loHz >= minseparation_Hz)
          {
            s.nextloweravailable_Hz = s.freq_Hz - ((s.freq_Hz-sd._loHz)/2);
          }
        }
        else
        {
          //there is a next node to compare to
          var nextnode = node.Next.Value;
          // Neighbours share one value, the midpoint if they are at least minseparation_Hz apart
          // and 0 otherwise: 1,000 and 2,000 Hz give 1,500, while 1,000 and 1,400 Hz give 0.
          var sep = Math.Abs(s.freq_Hz - nextnode.freq_Hz);
          var avg = (s.freq_Hz+nextnode.freq_Hz)/2;
          
          s.nextloweravailable_Hz = nextnode.nextupperavailable_Hz = 
              sep < minseparation_Hz ? 0 : avg;
        }
      }
    }



    /// <summary>
    /// Only a row strictly above both neighbours counts as a peak. The two rows at each edge never
    /// count, and a flat top of equal values yields none.
    /// </summary>
    private static float SignalAt(SignalData sd, int y)
    {
      if(y <= 1 || y >= sd._displen-2)
      {
        return float.MinValue;
      }
      return sd.data[y] > sd.data[y+1]
             && sd.data[y] > sd.data[y-1]
      ? sd.data[y]
      : float.MinValue;
    }
  }
}
