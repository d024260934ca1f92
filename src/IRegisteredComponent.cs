/*
 * Interface whose implementers return a System.Type from their single method.
 */
using System;

public interface IRegisteredComponent
{
	Type GetRegisteredComponentBaseClassType();
}
