/*
 * Contract for disposable items whose visibility is switched through SetVisible.
 */
using System;

namespace SolviZa.ZucchiniTablet
{
	//---------------------------------------------------------------------------------------------
	internal interface INavigable : IDisposable
	{
		void SetVisible(bool visible);
	}
}
