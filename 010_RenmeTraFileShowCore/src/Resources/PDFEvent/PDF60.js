<!-- Events of the PDF control type 60 (object id PDFCtr_obj): a seal added or removed is reported to the host (003 FileShowControlViewModel). -->
<script language="javascript" for="PDFCtr_obj" event="AfterSignPDF()">window.external.CombinePDFSign();</script>
<script language="javascript" for="PDFCtr_obj" event="AfterDelSignPDF()">window.external.DelPDFSign();</script>
