/*
 * Each character and each string line written goes to both writers, first a and then b, and the
 * encoding reported is a's.
 */
using System.IO;
using System.Text;

// Writes to the console and keeps a copy.
public sealed class Tee : TextWriter
{
	readonly TextWriter a;
	readonly TextWriter b;

	public Tee(TextWriter a, TextWriter b)
	{
		this.a = a;
		this.b = b;
	}

	public override Encoding Encoding
	{
		get { return a.Encoding; }
	}

	public override void Write(char value)
	{
		a.Write(value);
		b.Write(value);
	}

	/// <summary>
	/// TextWriter's default Write overloads pass through Write(char), so they also reach both
	/// writers.
	/// </summary>
	public override void WriteLine(string value)
	{
		a.WriteLine(value);
		b.WriteLine(value);
	}
}
