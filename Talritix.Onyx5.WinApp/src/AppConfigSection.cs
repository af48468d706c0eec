/*
 * Sets this object's public fields from command-line tokens, looking each field up by name through
 * reflection. ParseCommandArguments matches each token against three forms and passes the name to
 * SetBool or SetString. Both of those find the field through GetField and check its type before
 * writing. Unknown names, wrong field types and unmatched tokens are written to the trace output,
 * and the loop moves on to the next token.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Talritix.Onyx5.WinApp
{
	/// <summary>Application settings, parsed from the command-line.</summary>
	public sealed class AppConfigSection
	{
		/// <summary>A spare config value.</summary>
		public string      spareVal;

		/// <summary>Apply parse tokens from the command line.</summary>
		public void ParseCommandArguments( string[] args, int startIndex )
		{
			if( null == args) return;
			for( int i = startIndex; i < args.Length; ++i )
			{
				string arg = args[i];

				// A token like '/verbose' sets a bool field to true. Because '-' and '=' are not
				// word characters, '/-x' and '/x=1' fall through to the later patterns.
				Match m = Regex.Match( arg, @"^/(\w+)$", RegexOptions.IgnoreCase );
				if( m.Success )
				{
					SetBool( m.Groups[1].Value, true );
					continue;
				}

				m = Regex.Match( arg, @"^/-(\w+)$", RegexOptions.IgnoreCase );
				if( m.Success )
				{
					SetBool( m.Groups[1].Value, false );
					continue;
				}

				m = Regex.Match( arg, @"^/(\w+)=(.*)$", RegexOptions.IgnoreCase );
				if( m.Success )
				{
					SetString( m.Groups[1].Value, m.Groups[2].Value );
					continue;
				}

				ParseError( "Unrecognised token '{0}'", arg );
			}
		}

		private void SetBool( string name, bool newval )
		{
			FieldInfo fi = GetField( name );
			if( null == fi ) return;
			if( fi.FieldType != typeof( bool ) )
			{
				ParseError( "Field name '{0}' is not boolean", name );
				return;
			}
			fi.SetValue( this, newval );
		}

		private void SetString( string name, string newval )
		{
			FieldInfo fi = GetField( name );
			if( null == fi ) return;

			// An empty value such as '/spareVal=' stores null rather than an empty string.
			if( ( null != newval ) && ( 0 == newval.Length ) ) newval = null;

			if( fi.FieldType == typeof( string ) )
			{
				fi.SetValue( this, newval );
			}

			if( fi.FieldType == typeof( int ) )
			{
				fi.SetValue( this, Int32.Parse( newval ) );
			}

			if( fi.FieldType.IsEnum )
			{
				fi.SetValue( this, Enum.Parse( fi.FieldType, newval ) );
			}
		}

		private void ParseError( string message, params object[] args )
		{
			Trace.WriteLine( "Parse Error: " + String.Format( message, args ) );
		}

		private FieldInfo GetField( string name )
		{
			// The lookup is case-sensitive, so '/SpareVal=x' reports that the field does not
			// exist.
			FieldInfo fi = this.GetType().GetField( name );
			if( null == fi )
			{
				ParseError( "Field name '{0}' does not exist", name );
			}
			return fi;
		}
	} /* End of class */
} /* End of namespace */
