<!-- Stand-in page of the Ricoh Aficio MP C2000 at 127.0.0.23: the counter page that RicohC2000 reads. -->
<html>
<head><title>Web Image Monitor - Counter</title></head>
<body>
<table class="counter">
<tr><td colspan="3"><b>Copier</b></td></tr>
<tr><td>Total</td><td>:</td><td>4000</td></tr>
<tr><td>Black &amp; White</td><td>:</td><td>3100</td></tr>
<tr><td>Full Color</td><td>:</td><td>900</td></tr>
<tr><td colspan="3"><b>Printer</b></td></tr>
<tr><td>Total</td><td>:</td><td>20000</td></tr>
<tr><td>Black &amp; White</td><td>:</td><td>12000</td></tr>
<tr><td>Full Color</td><td>:</td><td>8000</td></tr>
<tr><td colspan="3"><b>Scanner</b></td></tr>
<tr><td>Total</td><td>:</td><td>4321</td></tr>
<tr><td>Black &amp; White</td><td>:</td><td>3000</td></tr>
<tr><td>Full Color</td><td>:</td><td>1321</td></tr>
</table>
</body>
</html>
