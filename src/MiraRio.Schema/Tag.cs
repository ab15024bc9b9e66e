namespace MiraRio.Schema
{
    // {"idetiqueta":85,"nombre":"Importado por XML - Peru","tipo":"CONDICIONAL","orden":"1","descripcion":"Se utiliza para determinar si el registro importado desde XMl pertenece o no a Peru.","agrupador":"IMPXML_PERU","visible":true,"suma":false}]
    public class Tag
    {
        public int idetiqueta { get; set; }
        public string nombre { get; set; }
        public string tipo { get; set; }
        /// <summary>
        /// The order is a string here, while the id is an int.
        /// </summary>
        public string orden { get; set; }
        public string descripcion { get; set; }
        public string agrupador { get; set; }
        public bool visible { get; set; }
        public bool suma { get; set; }
    }
}
