using System;
using System.Text;
using System.Windows.Forms;

internal sealed partial class CacheManager
{
	private string CreateMachineKey()
	{
		DateTime now = DateTime.Now;
		int seed = now.Millisecond;
		int tickCount = Environment.TickCount;
		byte[] timeBytes = BitConverter.GetBytes(now.Ticks);
		for (int i = Module.br<int>(3748914372u); i < timeBytes.Length; i += Module.bw<int>(3671379745u))
		{
			seed += timeBytes[i];
		}
		byte[] identityBytes = Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName);
		for (int j = Module.ca<int>(3995504723u); j < identityBytes.Length; j += Module.ca<int>(4281093034u))
		{
			seed += identityBytes[j];
		}
		// Overflow wraps silently in default unchecked arithmetic; Math.Max keeps a negative tick
		// count, which happens once the system has run long enough, from flipping or shrinking the
		// factor.
		seed *= Math.Max(Module.bv<int>(765679867u), tickCount);
		// Only the branch choice follows the seed; the characters themselves come from the
		// clock-seeded Random below.
		Random selector = new Random(seed);
		Random random = new Random();
		string key = StringDecoder.GetCachedString004();
		for (int k = Module.cb<int>(4280973542u); k < Module.bt<int>(3317370801u); k += Module.bv<int>(765679867u))
		{
			// Stays the default character when the selector returns a value with no matching case.
			char character = (char)Module.bz<int>(3241303403u);
			switch (selector.Next(Module.bt<int>(3711437592u)))
			{
			case 0:
				// The upper bound of Random.Next is exclusive.
				character = (char)random.Next(Module.bz<int>(3241303403u), Module.bu<int>(1517009964u));
				break;
			case 1:
				character = (char)random.Next(Module.bz<int>(2231398597u), Module.cb<int>(3302653585u));
				break;
			case 2:
				character = (char)random.Next(Module.bw<int>(3700760852u), Module.br<int>(3833483227u));
				break;
			}
			key += character.ToString();
		}
		return key;
	}

	private void AppendChecksum(ref string value, string source)
	{
		// Adding two chars gives an int, so the prefix is the decimal digits of their code sum,
		// not two characters. Throws if source is too short for the indexes.
		value = string.Concat(value, (source[Module.bw<int>(3671379745u)] + source[Module.bu<int>(2695678045u)]).ToString(), source, source[Module.bx<int>(842288526u)].ToString());
	}

	private void TerminateProcess(object state)
	{
		isGameRunning = Module.bs<int>(991015877u) != 0;
		// Any failure to kill, such as the process having already exited, is swallowed so the
		// warning and exit still run.
		try
		{
			lock (this)
			{
				if (process != null)
				{
					process.Kill();
				}
			}
		}
		catch
		{
		}
		ShowMessage(StringDecoder.GetCachedString090(), StringDecoder.GetCachedString091(), MessageBoxButtons.OK, (MessageBoxIcon)Module.bs<int>(1465168820u));
		App.ExitApplication(Module.cb<int>(4280973542u));
	}

	private void LogMessage(string message)
	{
		dialogService.ShowStatus(message);
	}

	public void ReportError(Exception exception, string context = null)
	{
		if (context == null)
		{
			context = StringDecoder.GetCachedString004();
		}
		else
		{
			context = string.Concat(context, StringDecoder.GetCachedString110());
		}
		ShowMessage(context + StringDecoder.GetCachedString111() + exception.Message, StringDecoder.GetCachedString011(), (MessageBoxButtons)Module.bv<int>(2673783850u), (MessageBoxIcon)Module.bt<int>(2788341154u));
	}
}
