using UnityEngine;


public class RenmetraCloudSave : RenmetraCloudSaveAbstract {
    override public void OnSaveEvent(string data, bool success)
    {
        Debug.Log("OnSaveEvent: " + success + "|" + data);
    }

    override public void OnLoadEvent(string data, bool success)
    {
        Debug.Log("OnSaveEvent: " + success + "|" + data);
        if(success){
        }
    }

    //Funcion que usaremos si existe algun conflicto en la subida de datos
    override public string CloudResolveConflict(RenmetraSaveResponse response)
    {
        Debug.Log("CloudResolveConflict1: " + response.data1);
        Debug.Log("CloudResolveConflict2: " + response.data2);

        //Si en la base de datos no existe informacion, usaremos la del jugador
        if ((response.data1 == null || response.data1 == "") && (response.data2 != null && response.data2 != ""))
        {
            return response.data2;
        }
        //si la informacion del servidor es valida, usamos esa
        else if ((response.data1 != null && response.data1 != "") && (response.data2 == null || response.data2 == ""))
        {
            return response.data1;
        }
        else { 

            //En caso de que ambas informaciones sean validas, elegiremos la correcta con nuestro codigo
            return response.data2;
        }
    }


}
