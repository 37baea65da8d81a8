// Stand-in for Stan's Assets SA.Common: the singleton pattern base (SA.Common.Pattern) and the result/error models (SA.Common.Models) that the billing and game-service stand-ins hand back.
namespace SA.Common.Pattern
{
	/// <summary>
	/// One shared instance of T, made on first use.
	/// </summary>
	public abstract class NonMonoSingleton<T> where T : NonMonoSingleton<T>, new()
	{
		static T instance;

		public static T Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new T();
				}
				return instance;
			}
		}
	}
}

namespace SA.Common.Models
{
	public class Error
	{
		public readonly int Code;
		public readonly string Message;

		public Error(int code, string message)
		{
			Code = code;
			Message = message;
		}
	}

	/// <summary>
	/// Succeeded when it carries no error.
	/// </summary>
	public class Result
	{
		readonly Error error;

		public Result()
		{
		}

		public Result(Error error)
		{
			this.error = error;
		}

		public Error Error
		{
			get { return error; }
		}

		public bool IsSucceeded
		{
			get { return error == null; }
		}

		public bool IsFailed
		{
			get { return error != null; }
		}
	}
}
