/*
 * Form setting value kinds, numbered from 0 in declaration order, so FieldSetting = 0 and Int =
 * 10; Boolean and Bool are different values.
 */
using System;


using System.ComponentModel.DataAnnotations;


using Dalrozo.Data.Models.Patrimoine;



namespace Dalrozo.Data.Models.Configuration;



public enum FormSettingType

{

	FieldSetting,

	Enum,

	Boolean,

	Other,

	Text,

	Range,

	Time,

	String,

	Bool,

	CheckBox,

	Int
}
