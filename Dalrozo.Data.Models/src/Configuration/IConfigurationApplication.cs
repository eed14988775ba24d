/*
 * One application setting: its read-only key plus nullable text, bool, int and decimal values, and
 * a comment.
 */
namespace Dalrozo.Data.Models.Configuration
{
	public interface IConfigurationApplication
	{
		ParametreConfigApplication Parameter { get; }

		string TextValue { get; set; }

		bool? BoolValue { get; set; }

		int? IntValue { get; set; }

		decimal? RealValue { get; set; }

		string Comment { get; set; }
	}
}
