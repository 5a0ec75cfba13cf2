/*
 * Adds a date-order check on top of the base form validation: an end date earlier than the start
 * date marks the end field in error and fails the form.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventAddView : BSAppScreenPageFormView
{
	//----------------------------------------------------------------------
	public override bool validateForm()
	{
		bool ret = base.validateForm();
		
		// dates of the event
		Dictionary<string, string> values = getFormValues();
		// Unparsable or empty values fall back to default(DateTime), the minimum date.
		System.DateTime start = ISString.ParseUtcDate(values["date_start"], 0, default(System.DateTime));
		System.DateTime end = ISString.ParseUtcDate(values["date_end"], 0, default(System.DateTime));
		// The check applies only when the form has an end field; the base result is kept
		// otherwise.
		if (hasField("date_end") && end < start)
		{
			ret = false;
			setFieldError("date_end", "event_add_form_error_end_before_start");
		}

		return ret;
	}
}
