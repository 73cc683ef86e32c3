/*
 * Computes window coefficients for tapering sample blocks before a transform. Each window's
 * constructor runs the DataWindow constructor, which allocates an unmanaged buffer of doubles, and
 * then calls its own Fill to write the coefficients, with optional scaling by Normalize. Apply
 * multiplies caller data by these coefficients in place, and Dispose releases the buffer.
 */
using System;
using Utils;

namespace DralaZa.SpectrumSource
{

  public unsafe class Hanning : DataWindow
  {
    public Hanning(int length, bool normalize = false) : base(length)
    {
      this.Fill(normalize);
    }

    public override string Name => "Hanning";

    public override string Description => "The Hanning window has a sinusoidal shape which touches zero at the edges (unlike the similar Hamming window). It has good frequency resolution, low spectral leakage, and is satisfactory for 95 percent of use cases. If you do not know the nature of the signal but you want to apply a smoothing window, start with the Hanning window.";

    protected override void Fill(bool normalize)
    {
      for (int i = 0; i < windowlength; i++)
      {
        // Rises from 0 at both ends to 1 in the middle; a length of 5 gives 0, 0.5, 1, 0.5, 0.
        windowptr[i] = 0.5 - 0.5 * Trig.Cos(2 * Math.PI * i / (windowlength - 1));
      }

      if (normalize)
        Normalize();
    }
  }

  public unsafe class Tukey : DataWindow
  {
    double Alpha;

    public override string Name => "Tukey";

    public override string Description => "A Tukey window has a flat center and tapers at the edges according to a cosine function. The amount of taper is defined by alpha (with low values being less taper). Tukey windows are ideal for analyzing transient data since the amplitude of transient signal in the time domain is less likely to be altered compared to using Hanning or flat top.";

    public Tukey(int length, double alpha = 0.5, bool normalize = false) : base(length)
    {
      Alpha = alpha;
      // Alpha must be set before Fill because Fill reads it.
      Fill(normalize);
    }

    protected override void Fill(bool normalize)
    {
      // Each edge holds Ntaper cosine samples, with one more on each side for an even length. For
      // length 11 and alpha 0.5, logfac is 2π/5 and Ntaper is (int)2.75 = 2, so the coefficients
      // are 0, about 0.345, then 1 through index 8, mirrored at indexes 9 and 10.
      double logfac = 2 * Math.PI / (Alpha * (windowlength - 1));
      int Ntaper = (int)(windowlength * Alpha / 2.0);
      if (windowlength % 2 == 0) Ntaper++;
      for (int i = 0; i < windowlength; i++)
      {
        if (i < Ntaper) windowptr[i] = (1.0 - Math.Cos(i * logfac)) / 2.0;
        else if (i >= windowlength - Ntaper) windowptr[i] = (1.0 - Math.Cos((windowlength - 1 - i) * logfac)) / 2.0;
        else windowptr[i] = 1.0;
      }
      if (normalize)
        Normalize();
    }
  }

  public unsafe class Welch : DataWindow
  {
    public override string Name => "Welch";

    public override string Description => "The Welch window is typically used for antialiasing and resampling. Its frequency response is better than that of the Bartlett windowed cosc function below pi, but it shows again a rather distinctive bump above.";

    public Welch(int length, bool normalize = false) : base(length)
    {
      Fill(normalize);
    }
    protected override void Fill(bool normalize)
    {
      double N2 = (windowlength - 1) / 2.0;
      for (int i = 0; i < windowlength; i++)
      {
        // A parabola through 0 at both ends and 1 in the middle: a length of 5 gives N2 = 2 and
        // coefficients 0, 0.75, 1, 0.75, 0.
        var expr = (i - N2) / N2;
        windowptr[i] = 1 - expr * expr;
      }
      if (normalize)
        Normalize();
    }
  }

  /// <summary>
  /// windowptr points into windowbuf, so the coefficients are reachable only until Dispose.
  /// </summary>
  public unsafe abstract class DataWindow : IDisposable
  {
    protected UnsafeBuffer windowbuf;
    protected double* windowptr;
    protected int windowlength;
    protected bool isnormalized;
    public abstract string Name { get; }
    public abstract string Description { get; }
    protected abstract void Fill(bool normalize);
    public override string ToString()
    {
      return Name;
    }
    public int Length => windowlength;
    public bool IsNormalized => isnormalized;
    protected DataWindow(int length)
    {
      windowbuf = UnsafeBuffer.Create(length, sizeof(double), true);
      windowptr = (double*)(void*)windowbuf;
      windowlength = length;
    }

    public void Dispose()
    {
      windowbuf.Dispose();
    }
    /// <summary>
    /// Both overloads scale the first Length elements in place, so the input must hold at least
    /// that many; complex input gets the same coefficient on both parts.
    /// </summary>
    public void Apply(DralaZa.SpectrumSource.Complex* input)
    {
      for (int i = 0; i < windowlength; i++)
      {
        input[i].Real *= windowptr[i];
        input[i].Imag *= windowptr[i];
      }
    }
    public void Apply(double* input)
    {
      for (int i = 0; i < windowlength; i++)
      {
        input[i] *= windowptr[i];
      }
    }
    /// <summary>
    /// Dividing by the sum makes the coefficients add up to 1, so windowing a constant input and
    /// summing returns that constant.
    /// </summary>
    protected void Normalize()
    {
      double sum = 0;
      for (int i = 0; i < windowlength; i++)
      {
        sum += windowptr[i];
      }
      for (int i = 0; i < windowlength; i++)
      {
        windowptr[i] /= sum;
      }
      isnormalized = true;
    }
  }
}
