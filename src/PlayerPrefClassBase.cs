using UnityEngine;
using System;


public abstract class PlayerPrefClassBase
{
    //first create should initialize自指针 ,其实这样与构造函数的区别在于，此方法是在
    //能获得指定类型的实例的地方，比如用泛型声明的参数，而构造函数需要在类型为子类时才调用
	public abstract PlayerPrefClassBase FirstInitial();
    //before save
	public virtual void BeforeSave ()
	{
	
	}
    //after get from save
	public virtual void AfterTakeFromSave()
	{

	}

    //persistence
	public virtual void Save()
	{
		BeforeSave();
		Type t = GetType();	
		// The key is the bare type name, so two types with the same name in different namespaces
		// overwrite each other.
		PlayerPrefs.SetString (t.Name,this.ToMyJson());
        PlayerPrefs.Save();
	}
}
