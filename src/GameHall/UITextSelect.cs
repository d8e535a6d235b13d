// Project's own (missing from the first commit), written from its callers LobbyView and
// UserRecallView (the copy boxes of the share links): an input whose text can be selected and copied
// but not changed; typing in it puts back the value the code set.
namespace GameHall
{
	public class UITextSelect : UIInput
	{
		string fixedValue;

		public new string value
		{
			get { return base.value; }
			set
			{
				if (fixedValue == null)
				{
					EventDelegate.Add(onChange, KeepValue);
				}
				fixedValue = value ?? string.Empty;
				base.value = fixedValue;
			}
		}

		void KeepValue()
		{
			if (base.value != fixedValue)
			{
				base.value = fixedValue;
			}
		}
	}
}
